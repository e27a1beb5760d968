/*
 * Extension methods that pass Hashtables and string dictionaries to MiniJSONCustom for encoding,
 * and decode JSON strings back through it.
 */
using System.Collections;
using System.Collections.Generic;


public static class MiniJsonExtensions
{
	public static string toJson( this Hashtable obj )
	{
		return MiniJSONCustom.JsonEncode( obj );
	}
	
	
	public static string toJson( this Dictionary<string,string> obj )
	{
		return MiniJSONCustom.JsonEncode( obj );
	}
	
	
    public static List<object> arrayListFromJson( this string json )
    {
        // The as cast yields null when the decoded value is not a List<object>.
        return MiniJSONCustom.JsonDecode( json ) as List<object>;
    }
	
	
    public static Hashtable hashtableFromJson( this string json )
    {
        return MiniJSONCustom.JsonDecode( json ) as Hashtable;
    }
	
}
