/*
 * Holds the in-app purchase product IDs as static string properties. Each public property joins
 * its private base ID with the shared ProductNamePostfix, so changing that one getter changes
 * every returned ID at once. The bases cover coin packs, skins, a special offer and a full-version
 * unlock. The class has no state besides these static strings, and callers read IDs only through
 * the public getters.
 */
using System;

public class Flags
{
	#region Flags
	/// <summary>
	/// Appended to every product ID below. This is the single place to change if all IDs need a
	/// common suffix.
	/// </summary>
	private static string ProductNamePostfix
	{
		get 
		{
			return String.Empty;
		}
	}
	
	private static string _IN_APP_140_COINS = "140coins";
	public static string IN_APP_140_COINS
	{
		get 
		{
			return _IN_APP_140_COINS + ProductNamePostfix;
		}
	}
	
	private static string _IN_APP_800_COINS = "800coins";
	public static string IN_APP_800_COINS
	{
		get 
		{
			return _IN_APP_800_COINS + ProductNamePostfix;
		}
	}

	private static string _IN_APP_1700_COINS = "1700coins";
	public static string IN_APP_1700_COINS
	{
		get 
		{
			return _IN_APP_1700_COINS + ProductNamePostfix;
		}
	}

	private static string _IN_APP_4500_COINS = "4500";
	public static string IN_APP_4500_COINS
	{
		get 
		{
			return _IN_APP_4500_COINS + ProductNamePostfix;
		}
	}

	private static string _IN_APP_SKIN_GROOVY = "skin.groovy";
	public static string IN_APP_SKIN_GROOVY
	{
		get 
		{
			return _IN_APP_SKIN_GROOVY + ProductNamePostfix;
		}
	}

	private static string _IN_APP_SKIN_SIGMUND = "skin.sigmund";
	public static string IN_APP_SKIN_SIGMUND
	{
		get 
		{
			return _IN_APP_SKIN_SIGMUND + ProductNamePostfix;
		}
	}

	private static string _IN_APP_SKIN_SPACE = "skin.space";
	public static string IN_APP_SKIN_SPACE
	{
		get 
		{
			return _IN_APP_SKIN_SPACE + ProductNamePostfix;
		}
	}

	private static string _IN_APP_SKIN_SPEEDY = "skin.speedy";
	public static string IN_APP_SKIN_SPEEDY
	{
		get 
		{
			return _IN_APP_SKIN_SPEEDY + ProductNamePostfix;
		}
	}

	private static string _IN_APP_SPECIAL_OFFER = "special.offer";
	public static string IN_APP_SPECIAL_OFFER
	{
		get 
		{
			return _IN_APP_SPECIAL_OFFER + ProductNamePostfix;
		}
	}

	private static string _IN_APP_FULL_VERSION = "full.version";
	public static string IN_APP_FULL_VERSION
	{
		get 
		{
			return _IN_APP_FULL_VERSION + ProductNamePostfix;
		}
	}
	#endregion
}
