/*
 * Holds one foothold's ids, type, kind, name and JSON data; the constructor creates ActivityData
 * and Update, so a new instance has neither null.
 */
using System;
using UnityEngine;

public class FootholdData
{
    public FootholdData()
    {
        Update = new ServerUpdateData();
        ActivityData = new FhActivityData();
    }

    public int JigsawId { get; set; }
    public int Id { get; set; }
    public FootholdType Type { get; set; }
    public int Kind { get; set; }
    public string Name { get; set; }

    public Json Data { get; set; }
    public FhActivityData ActivityData { get; set; }
    public ServerUpdateData Update { get; set; }
}
