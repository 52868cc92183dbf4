// Stand-in for the Android side of the BRALEZA channel: the game's activity (Game.activity, its
// "onCallSDK", "getSystemService") and the native sign-in/billing SDK behind it. That SDK is not
// rebuilt: this plain stand-in answers init and login from what it is sent (the account is this
// device), answers a product list with the ids it was sent and no prices, and refuses every
// payment (resultCode 6). As on a device, each answer reaches the receiver object named in doInit
// a frame later (GameObject.SendMessage with the callback name and one JSON string).
// Install() hooks it into AndroidJavaObject.Native.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace NativeSdk
{
    public static class NativeActivity
    {
        /// <summary>The SDK's own analytics channel and game id, sent back in the init answer.</summary>
        public const string BI_CHANNEL = "braleza";
        public const string BI_GAME_ID = "9";

        private const string TELEPHONY = "android.telephony.TelephonyManager";

        // The receiver has no logout callback in the init data; the SDK calls this one.
        private const string LOGOUT_CALLBACK = "BralezaLogoutCallback";

        private static readonly List<KeyValuePair<string, string>> _answers = new List<KeyValuePair<string, string>>();
        private static JObject _init = new JObject();
        private static bool _hooked;

        /// <summary>Makes every AndroidJavaObject call come here; forgets earlier calls.</summary>
        public static void Install()
        {
            _answers.Clear();
            _init = new JObject();
            AndroidJavaObject.Native = Call;
            if (!_hooked)
            {
                _hooked = true;
                Host.Frame += Deliver;
            }
        }

        private static object Call(string className, string method, object[] args)
        {
            switch (method)
            {
                case "onCallSDK":
                    OnCallSDK((string)args[0]);
                    return null;
                case "getSystemService":
                    return new AndroidJavaObject(TELEPHONY);
                case "getDeviceId":
                    return SystemInfo.deviceUniqueIdentifier;
                default:
                    return null;
            }
        }

        /// <summary>{name, method, params}: params is a JSON object in a string, or "".</summary>
        private static void OnCallSDK(string json)
        {
            JObject call = JObject.Parse(json);
            string text = (string)call["params"];
            JObject p = string.IsNullOrEmpty(text) ? new JObject() : JObject.Parse(text);
            string device = SystemInfo.deviceUniqueIdentifier;
            switch ((string)call["method"])
            {
                case "doInit":
                    _init = p;
                    JObject data = new JObject { ["biChannel"] = BI_CHANNEL, ["biGameId"] = BI_GAME_ID };
                    Answer((string)p["initCallback"], new JObject { ["resultCode"] = 2, ["data"] = data.ToString(Newtonsoft.Json.Formatting.None) });
                    break;
                case "doLogin":
                    Answer((string)_init["loginCallback"], new JObject
                    {
                        ["resultCode"] = 4,
                        ["data"] = new JObject
                        {
                            ["uid"] = device,
                            ["accessToken"] = System.Guid.NewGuid().ToString("N"),
                            ["channelId"] = BI_CHANNEL,
                            ["channel"] = BI_CHANNEL,
                            ["productId"] = BI_GAME_ID,
                            ["channelUid"] = device
                        }
                    });
                    break;
                case "doLogout":
                    Answer(LOGOUT_CALLBACK, new JObject { ["resultCode"] = 0 });
                    break;
                case "doExit":
                    Answer((string)p["exitCallbackMethod"], new JObject { ["resultCode"] = 8 });
                    break;
                case "doPay":
                    Answer((string)_init["payCallback"], new JObject { ["resultCode"] = 6 });
                    break;
                case "doProductInfo":
                    JArray products = new JArray();
                    foreach (JToken id in JArray.Parse((string)p["ids"] ?? "[]"))
                    {
                        products.Add(new JObject { ["itemId"] = id });
                    }
                    Answer((string)_init["getProductListCallback"], new JObject { ["resultCode"] = 15, ["productListInfo"] = products });
                    break;
            }
        }

        private static void Answer(string callback, JObject result)
        {
            _answers.Add(new KeyValuePair<string, string>(callback, result.ToString(Newtonsoft.Json.Formatting.None)));
        }

        private static void Deliver()
        {
            if (_answers.Count == 0)
            {
                return;
            }
            KeyValuePair<string, string>[] answers = _answers.ToArray();
            _answers.Clear();
            GameObject receiver = GameObject.Find((string)_init["name"] ?? "APIGame");
            foreach (KeyValuePair<string, string> answer in answers)
            {
                if (receiver != null)
                {
                    receiver.SendMessage(answer.Key, answer.Value);
                }
            }
        }
    }
}
