/*
 * A typed variant of the object-key request: the packet is built as {"rid": id, "data": payload},
 * using SingleValue when set or else the serialized request. The reply's "data" is converted into
 * a ResultClass instance, and Status comes from "status". Subclasses must override Rid, since the
 * base getter throws.
 */
using System;

namespace Engine.Net.Generic
{
    /// <summary>
    /// 與server通訊的request基底class
    /// </summary>
    public abstract class BaseRequest<ResultClass> : INetRequest where ResultClass : class, new()
    {
        protected BaseRequest() { }

        [JsonIgnore]
        public virtual int Rid
        {
            get { throw new NotImplementedException("繼承BaseRequest必須覆寫Rid"); }
        }

        [JsonIgnore]
        public Json SingleValue { get; set; }

        [JsonIgnore]
        public int Status { get; set; }

        [JsonIgnore]
        public ResultClass Result { get; set; }

        /// <summary>
        /// 取得送給server的資料
        /// </summary>
        public Json GetRequestPacketProtocol()
        {
            Json json = new Json();
            json["rid"] = new Json(this.Rid);

            if (this.SingleValue == null)
            {
                // With SingleValue null, the subclass's own non-ignored members become the
                // payload.
                json["data"] = Json.Parse(this);
            }
            else
            {
                json["data"] = this.SingleValue;
            }

            return json;
        }

        public void SetResultData(Json result)
        {
            this.Status = result["status"].IntValue;

            Json data = result["data"];
            // A null "data" leaves Result null rather than calling ConvertTo, so callers must
            // check Result before use.
            this.Result = (data == null) ? null : data.ConvertTo<ResultClass>();
        }

        public int GetRequestId()
        {
            return this.Rid;
        }

        public virtual Json GetDebugData()
        {
            DebugEx.LogError("[Error] the function GetDebugData in request id [" + this.Rid + "] must be override.");
            return null;
        }
    }
}
