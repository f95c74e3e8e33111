/*
 * Event that passes a ReportInfoType to listeners when a report flag is set.
 */
using Common.Event;
using UnityEngine;

public class ReportEvent : BaseEvent<Common.Data.ReportInfoType> {
    public ReportEvent() : base() { }
}
