/*
 * Login-related requests, all sent under request id 0. Each static factory builds a two-element
 * array of a command string and an argument array, then stores it as SingleValue.
 * GetRequestPacketProtocol therefore sends, for Login, {"rid": 0, "data": ["login", [account,
 * password, ver, platform]]}. Enum arguments are sent as their int values.
 */
using System.Collections.Generic;

namespace Engine.Net
{
    /// <summary>
    /// Login Request
    /// </summary>
    public class LoginRequest : BaseRequest
    {
        public LoginRequest(Json input)
        {
            this.SingleValue = input;
        }

        public override int Rid
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Argument order is game platform, login platform, token; token defaults to an empty
        /// string.
        /// </summary>
        public static LoginRequest Create(GamePlatform gamePlatform, LoginPlatform loginPlatform, string token = "")
        {
            Json parameters = new Json();
            parameters.IsArray = true;

            Json subJson = new Json();
            subJson.IsArray = true;
            subJson[0] = new Json((int)gamePlatform);
            subJson[1] = new Json((int)loginPlatform);
            subJson[2] = new Json(token);

            parameters[0] = new Json("create");
            parameters[1] = subJson;
            return new LoginRequest(parameters);
        }

        /// <summary>
        /// Same argument layout as Login; only the command string "logintoken" differs.
        /// </summary>
        public static LoginRequest Logintoken(string account, string password, string ver, GamePlatform gamePlatform)
        {
            Json parameters = new Json();
            parameters.IsArray = true;

            Json subJson = new Json();
            subJson.IsArray = true;
            subJson[0] = new Json(account);
            subJson[1] = new Json(password);
            subJson[2] = new Json(ver);
            subJson[3] = new Json((int)gamePlatform);

            parameters[0] = new Json("logintoken");
            parameters[1] = subJson;
            return new LoginRequest(parameters);
        }

        /// <summary>
        /// Arguments go in the order account, password, ver, then the game platform as an int.
        /// </summary>
        public static LoginRequest Login(string account, string password, string ver, GamePlatform gamePlatform)
        {
            Json parameters = new Json();
            parameters.IsArray = true;

            Json subJson = new Json();
            subJson.IsArray = true;
            subJson[0] = new Json(account);
            subJson[1] = new Json(password);
            subJson[2] = new Json(ver);
            subJson[3] = new Json((int)gamePlatform);

            parameters[0] = new Json("login");
            parameters[1] = subJson;
            return new LoginRequest(parameters);
        }

        /// <summary>
        /// Unlike Login, the game platform comes first here, before account and password.
        /// </summary>
        public static LoginRequest Register(GamePlatform gamePlatform, string account, string password)
        {
            Json parameters = new Json();
            parameters.IsArray = true;

            Json subJson = new Json();
            subJson.IsArray = true;
            subJson[0] = new Json((int)gamePlatform);
            subJson[1] = new Json(account);
            subJson[2] = new Json(password);

            parameters[0] = new Json("register");
            parameters[1] = subJson;
            return new LoginRequest(parameters);
        }

        /// <summary>
        /// Sends only account and password, with no platform or version.
        /// </summary>
        public static LoginRequest GetBackRegister(string account, string password)
        {
            Json parameters = new Json();
            parameters.IsArray = true;

            Json subJson = new Json();
            subJson.IsArray = true;
            subJson[0] = new Json(account);
            subJson[1] = new Json(password);

            parameters[0] = new Json("getbackreg");
            parameters[1] = subJson;
            return new LoginRequest(parameters);
        }

        public override Json GetDebugData()
        {
            Json json = new Json();
            // The fake reply gets a random status, so debug runs can hit any status the code
            // handles.
            json["status"] = new Json(RandomEx.GetInt(0, 10));

            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("rid", Rid);
            // The fake data holds only the request id, converted from a dictionary to Json.
            json["data"] = (Json)data;

            return json;
        }
    }
}
