// Stand-in for the MiniJSONCustom plugin: objects -> Hashtable, arrays -> List<object> (via JsonStandIn).
using System.Collections;
using System.Collections.Generic;

public static class MiniJSONCustom {
    public static object JsonDecode(string json) {
        return JsonStandIn.Decode(json, () => new Hashtable(), () => new List<object>());
    }

    public static string JsonEncode(object json) {
        return JsonStandIn.Encode(json);
    }
}
