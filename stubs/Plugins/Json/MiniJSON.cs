// Stand-in for MiniJSON: objects -> Dictionary<string,object>, arrays -> List<object> (via JsonStandIn).
using System.Collections.Generic;

namespace MiniJSON {
    public static class Json {
        public static object Deserialize(string json) {
            return JsonStandIn.Decode(json, () => new Dictionary<string, object>(), () => new List<object>());
        }
    }
}
