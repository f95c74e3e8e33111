/*
 * Event type keyed by JigsawDataType that adds only an empty public constructor to BaseEvent.
 */
using UnityEngine;
using Common.Event;

public class JigsawDataEven : BaseEvent<JigsawDataType>
{
    public JigsawDataEven()
    {

    }
}
