/*
 * An event that carries a connection error type plus an optional array of extra values. The
 * JsonName marks serialize them under the keys "Type" and "Param".
 */
using System;

namespace Engine.Net
{
    /// <summary>
    /// 伺服器連線錯誤事件
    /// </summary>
    public class NetConnectErrorEvent : NetBaseEvent<NetConnectErrorEvent>
    {
        public NetConnectErrorEvent(NetConnectErrorType errType, object[] param = null)
        {
            this.ErrType = errType;
            this.Param = param;
        }

        /// <summary>
        /// 錯誤類型
        /// </summary>
        [JsonName("Type")]
        public NetConnectErrorType ErrType { get; set; }

        /// <summary>
        /// 錯誤內容
        /// </summary>
        [JsonName("Param")]
        public object[] Param { get; set; }
    }
}
