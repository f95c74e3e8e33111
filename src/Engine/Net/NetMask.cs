/*
 * Holds mask data and the event that carries it. NetMaskData pairs a mask type with optional
 * parameters. NetMaskEvent wraps an event type and that data, and both are set only through its
 * constructor.
 */
using UnityEngine;

namespace Engine.Net {
    /// <summary>
    /// 斷線遮罩類型 & 參數
    /// </summary>
    public class NetMaskData
    {
        public NetMaskData(NetMaskType maskType, object[] param = null)
        {
            this.MaskType = maskType;
            this.Param = param;
        }

        public NetMaskType MaskType { get; private set; }

        public object[] Param { get; set; }

        public int MaskPriority
        {
            get
            {
                // The priority is the enum's underlying integer, so the order of NetMaskType
                // values decides which mask ranks higher.
                return (int)this.MaskType;
            }
        }
    }

    /// <summary>
    /// 斷線遮罩事件
    /// </summary>
    public class NetMaskEvent : NetBaseEvent<NetMaskEvent>
    {
        public NetMaskEvent(NetMaskEventType evtType, NetMaskData data)
        {
            this.EvtType = evtType;
            this.Data = data;
        }

        public NetMaskEventType EvtType { get; private set; }

        public NetMaskData Data { get; private set; }
    }
}
