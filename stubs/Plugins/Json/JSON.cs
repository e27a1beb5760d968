// Stand-in for UnityHTTP's global JSON class: objects -> Hashtable, arrays -> ArrayList (via JsonStandIn).
using System.Collections;

public class JSON {
    public static object JsonDecode(string json) {
        return JsonStandIn.Decode(json, () => new Hashtable(), () => new ArrayList());
    }

    public static string JsonEncode(object o) {
        return JsonStandIn.Encode(o);
    }
}
