// Stand-in for the Countly analytics SDK, which no package registry here serves. It builds the
// requests that the SDK would send to the analytics server and, while IsLoggingEnabled is true,
// writes each as one line on standard output. Nothing goes over the network.
using CountlySDK.Entities;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace CountlySDK
{
    public class CountlyConfig
    {
        public string appKey;
        public string serverUrl;
        public string appVersion;
        public Countly.DeviceIdMethod deviceIdMethod;
    }

    public class Countly
    {
        public enum DeviceIdMethod { multipleWindowsFields }

        public static readonly Countly Instance = new Countly();

        public static bool IsLoggingEnabled { get; set; }

        public static CountlyUserDetails UserDetails { get; } = new CountlyUserDetails();

        private static CountlyConfig config;

        private static DateTime sessionStart;

        // multipleWindowsFields: a hash of fields that identify this machine and its user.
        private static readonly string deviceId = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(
            string.Join("|", Environment.MachineName, Environment.UserName, Environment.OSVersion, Environment.ProcessorCount)))).ToLowerInvariant();

        public Task Init(CountlyConfig config)
        {
            Countly.config = config;
            return Task.CompletedTask;
        }

        public void SessionBegin()
        {
            sessionStart = DateTime.UtcNow;
            Send("begin_session=1&app_version=" + Uri.EscapeDataString(config.appVersion ?? ""));
        }

        public Task SessionEnd()
        {
            Send("end_session=1&session_duration=" + (int)(DateTime.UtcNow - sessionStart).TotalSeconds);
            return Task.CompletedTask;
        }

        public static Task<string> GetDeviceId()
        {
            return Task.FromResult(deviceId);
        }

        public static void RecordEvent(string key, int count, Segmentation segmentation)
        {
            Send("events=" + Uri.EscapeDataString("[{\"key\":" + JsonSerializer.Serialize(key) + ",\"count\":" + count
                + ",\"segmentation\":" + segmentation.ToJson() + "}]"));
        }

        public static void RecordException(string error, string stackTrace, Dictionary<string, string> segments, bool unhandled)
        {
            var crash = new { _name = error, _error = stackTrace, _nonfatal = !unhandled, _custom = segments };
            Send("crash=" + Uri.EscapeDataString(JsonSerializer.Serialize(crash)));
        }

        private static void Send(string parameters)
        {
            string request = config.serverUrl + "/i?app_key=" + Uri.EscapeDataString(config.appKey)
                + "&device_id=" + deviceId + "&" + parameters;
            if (IsLoggingEnabled)
            {
                Console.WriteLine(request);
            }
        }
    }
}
