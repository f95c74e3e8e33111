/*
 * An event for connection-state changes that carries a type and an optional argument array. The
 * JsonName marks serialize them under "Type" and "Param", the same keys used by the error event.
 */
using System;

namespace Engine.Net
{
    /// <summary>
    /// 連線事件訊息
    /// </summary>
    public class NetConnectEvent : NetBaseEvent<NetConnectEvent>
    {
        /// <summary>
        /// 連線事件訊息Constructor
        /// </summary>
        public NetConnectEvent(NetConnectType evtType, object[] param = null)
        {
            this.EvtType = evtType;
            this.Param = param;
        }

        /// <summary>
        /// 連線事件類別
        /// </summary>
        [JsonName("Type")]
        public NetConnectType EvtType { get; set; }

        /// <summary>
        /// 參數組數(因Json解析工具，無法直接吂covariant的List<IJsonLib>組數，因此要用object[]
        /// </summary>
        [JsonName("Param")]
        public object[] Param { get; set; }
    }
}
