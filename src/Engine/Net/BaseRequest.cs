/*
 * Three abstract request bases that build the packet sent to the server and take in its reply.
 * Each packet pairs the request id from Rid with a payload: BaseRequest writes them under the
 * object keys "rid" and "data", while both BaseRequestV2 forms write a two-element array of id
 * then payload. The payload is SingleValue when it is set; otherwise it is the request object
 * itself passed through Json.Parse. The [JsonIgnore] marks keep Rid, SingleValue, Status and
 * Result out of that self-serialized payload. SetResultData later fills Status and Result from the
 * reply, read by key or by array index to match each packet form.
 */
using System;

namespace Engine.Net
{
    /// <summary>
    /// 與server通訊的request基底class
    /// </summary>
    public abstract class BaseRequest : INetRequest
    {
        protected BaseRequest() { }

        [JsonIgnore]
        public virtual int Rid
        {
            // The base getter throws, so a subclass that does not override Rid fails with
            // NotImplementedException in GetRequestPacketProtocol, GetRequestId and GetDebugData.
            get { throw new NotImplementedException("繼承BaseRequest必須覆寫Rid"); }
        }

        [JsonIgnore]
        public Json SingleValue { get; set; }

        [JsonIgnore]
        public int Status { get; set; }

        [JsonIgnore]
        public Json Result { get; set; }

        /// <summary>
        /// 取得送給server的資料
        /// </summary>
        public Json GetRequestPacketProtocol()
        {
            Json json = new Json();
            json["rid"] = new Json(this.Rid);

            // LoginRequest always sets SingleValue, so it takes the else branch; a subclass that
            // leaves it null sends its own serialized fields instead.
            if (this.SingleValue == null)
            {
                json["data"] = Json.Parse(this); // 直接將自己Parse送過去
            }
            else
            {
                json["data"] = this.SingleValue; // 傳送單一值
            }

            return json;
        }

        public void SetResultData(Json result)
        {
            // The reply is read as an object whose "status" holds an int and whose "data" is kept
            // as raw Json.
            this.Status = result["status"].IntValue;
            this.Result = result["data"];
        }

        public int GetRequestId()
        {
            return this.Rid;
        }

        public virtual Json GetDebugData()
        {
            // The default reply for debugging is null after an error log; LoginRequest overrides
            // this to return a fake reply.
            DebugEx.LogError("[Error] the function GetDebugData in request id [" + this.Rid + "] must be override.");
            return null;
        }
    }

    /// <summary>
    /// 與server通訊的request基底class v2
    /// </summary>
    public abstract class BaseRequestV2 : INetRequest
    {
        protected BaseRequestV2() { }

        [JsonIgnore]
        public virtual int Rid
        {
            get { throw new NotImplementedException("繼承BaseRequestV2必須覆寫Rid"); }
        }

        [JsonIgnore]
        public Json SingleValue { get; set; }

        [JsonIgnore]
        public int Status { get; set; }

        [JsonIgnore]
        public Json Result { get; set; }

        /// <summary>
        /// 取得送給server的資料
        /// </summary>
        public Json GetRequestPacketProtocol()
        {
            Json json = new Json();
            // The array form puts the request id at index 0 and the payload at index 1, in place
            // of the "rid" and "data" keys.
            json.IsArray = true;
            json[0] = new Json(this.Rid);

            if (this.SingleValue == null)
            {
                json[1] = Json.Parse(this); // 直接將自己Parse送過去
            }
            else
            {
                json[1] = this.SingleValue; // 傳送單一值
            }

            return json;
        }

        public void SetResultData(Json result)
        {
            // The reply array is read at indexes 1 and 2 for status and data; index 0 is not read
            // here.
            this.Status = result[1].IntValue;
            this.Result = result[2];
        }

        public int GetRequestId()
        {
            return this.Rid;
        }

        /// <summary>
        /// 檢查回傳封包是否合格
        /// </summary>
        /// <returns></returns>
        public bool IsResultCorrect()
        {
            // This checks only that Result is set; Status is logged but never compared, so a reply
            // carrying data counts as correct whatever its status.
            if (this.Result == null)
            {
                DebugEx.LogError(string.Format("Rid[{0}] Result is Null", this.Rid)); //若Server不是回傳Success或Fail的話, 就會有異常, 這時請改成回傳success/fail.
                return false;
            }

            DebugEx.Log(string.Format("收到Rid[{0}]回傳資料 status : {1}, data : {2}", this.Rid, this.Status, this.Result.ToString()));
            return true;
        }

        public virtual Json GetDebugData()
        {
            DebugEx.LogError("[Error] the function GetDebugData in request id [" + this.Rid + "] must be override.");
            return null;
        }
    }

    public abstract class BaseRequestV2<ResultClass> : INetRequest where ResultClass : class, new()
    {
        protected BaseRequestV2() { }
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
            json.IsArray = true;
            json[0] = new Json(this.Rid);

            if (this.SingleValue == null)
            {
                json[1] = Json.Parse(this);
            }
            else
            {
                json[1] = this.SingleValue;
            }

            return json;
        }

        public void SetResultData(Json result)
        {
            this.Status = result[1].IntValue;
            // Index 2 of the reply array is converted into a typed ResultClass object, not kept as
            // raw Json.
            this.Result = result[2].ConvertTo<ResultClass>();
        }

        public int GetRequestId()
        {
            return this.Rid;
        }

        /// <summary>
        /// 檢查回傳封包是否合格
        /// </summary>
        /// <returns></returns>
        public bool IsResultCorrect()
        {
            // Result is null when SetResultData has not yet run or the conversion produced null.
            if (this.Result == null)
            {
                DebugEx.LogError(string.Format("Rid[{0}] Result is Null", this.Rid)); //若Server不是回傳Success或Fail的話, 就會有異常, 這時請改成回傳success/fail.
                return false;
            }

            DebugEx.Log(string.Format("收到Rid[{0}]回傳資料 status : {1}, data : {2}", this.Rid, this.Status, this.Result.ToString()));
            return true;
        }

        public virtual Json GetDebugData()
        {
            DebugEx.LogError("[Error] the function GetDebugData in request id [" + this.Rid + "] must be override.");
            return null;
        }
    }
}
