// Stand-ins for the Java billing plugins com.zenletix.huawei.iap.HuaweiUnityIAP and com.zenletix.oppo.iap.OppoUnityIAP:
// the store answers unpaid. Initialization succeeds with the game's items, none purchased; a payment fails,
// unless a test marked the item paid with StandardPurchasingModule.TestMarkPaid (the one test hook for every
// billing stand-in). Answers come back by name on the GameObject the config names, on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;

namespace AndroidStandIns
{
    /// <summary>The GameObject and callback names a billing plugin was configured with (JSON config from the game).</summary>
    internal sealed class PluginConfig
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal PluginConfig(string json)
        {
            if (string.IsNullOrEmpty(json)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object) return;
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
                    }
                }
            }
            catch (JsonException)
            {
            }
        }

        internal string Get(string key, string fallback)
        {
            string v;
            return values.TryGetValue(key, out v) && !string.IsNullOrEmpty(v) ? v : fallback;
        }
    }

    [JavaClass("com.zenletix.huawei.iap.HuaweiUnityIAP")]
    public class HuaweiUnityIAP
    {
        private static PluginConfig config = new PluginConfig(null);

        /// <summary>The product ids the game asked to pay for, in order.</summary>
        public static readonly List<string> Payments = new List<string>();

        public static void Initialize(string configJson, string productIds)
        {
            config = new PluginConfig(configJson);
            string[] ids = (productIds ?? "").Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder json = new StringBuilder("{\"IAPItems\":[");
            for (int i = 0; i < ids.Length; i++)
            {
                if (i > 0) json.Append(',');
                json.Append("{\"ID\":").Append(JsonSerializer.Serialize(ids[i]))
                    .Append(",\"Title\":").Append(JsonSerializer.Serialize(ids[i]))
                    .Append(",\"Description\":\"\",\"Price\":\"\",\"IsPurchased\":false,\"Receipt\":\"\"}");
            }
            json.Append("]}");
            Send("InitializeSuccessCallbackMethodName", "HWSDKInitializeSuccess", json.ToString());
        }

        public static void Pay(string productId)
        {
            Payments.Add(productId);
            if (StandardPurchasingModule.TakePaidMark(productId))
            {
                Send("PaymentSuccessCallbackMethodName", "HWPaymentSuccess", "{\"productId\":" + JsonSerializer.Serialize(productId) + ",\"orderId\":\"" + Guid.NewGuid().ToString("N") + "\"}");
            }
            else
            {
                Send("PaymentFailedCallbackMethodName", "HWPaymentFailed", "Payment cancelled: the purchase was not paid.");
            }
        }

        private static void Send(string methodKey, string fallbackMethod, string message)
        {
            UnityPlayer.UnitySendMessage(config.Get("UnityGameObjectName", "HuaweiIAP"), config.Get(methodKey, fallbackMethod), message);
        }
    }

    [JavaClass("com.zenletix.oppo.iap.OppoUnityIAP")]
    public class OppoUnityIAP
    {
        private static PluginConfig config = new PluginConfig(null);

        /// <summary>The item names the game asked to pay for, in order.</summary>
        public static readonly List<string> Payments = new List<string>();

        public static bool QuitCalled;

        public static void Initialize(string configJson)
        {
            config = new PluginConfig(configJson);
            Send("InitializeSuccessCallbackMethodName", "OppoSDKInitializeSuccess", "Initialized");
        }

        /// <summary>Pays for an item by name; succeeds only if a test marked that name paid.</summary>
        public static void Pay(string requestId, string productName, string productDescription, int priceInCents)
        {
            Payments.Add(productName);
            if (StandardPurchasingModule.TakePaidMark(productName))
            {
                Send("PaymentSuccessCallbackMethodName", "OppoPaymentSuccess", requestId);
            }
            else
            {
                Send("PaymentFailedCallbackMethodName", "OppoPaymentFailed", "Payment cancelled: the purchase was not paid.");
            }
        }

        public static void Quit()
        {
            QuitCalled = true;
        }

        private static void Send(string methodKey, string fallbackMethod, string message)
        {
            UnityPlayer.UnitySendMessage(config.Get("UnityGameObjectName", "OppoIAP"), config.Get(methodKey, fallbackMethod), message);
        }
    }
}
