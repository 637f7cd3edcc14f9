// Stand-in for the Countly analytics SDK, which no package registry here serves: its entities.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace CountlySDK.Entities
{
    public class Segmentation
    {
        private readonly List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();

        public void Add(string key, string value)
        {
            pairs.Add(new KeyValuePair<string, string>(key, value));
        }

        // A JSON object with the pairs in the order added.
        internal string ToJson()
        {
            return "{" + string.Join(",", pairs.Select(p => JsonSerializer.Serialize(p.Key) + ":" + JsonSerializer.Serialize(p.Value))) + "}";
        }
    }

    public class CountlyUserDetails
    {
        public string Email { get; set; }

        public Dictionary<string, string> Custom { get; } = new Dictionary<string, string>();
    }
}
