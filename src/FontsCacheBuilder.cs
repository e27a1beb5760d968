/*
 * Fills the glyph textures of the configured dynamic fonts with a fixed character set at startup,
 * handling one font per frame.
 */
using UnityEngine;
using System.Collections;

public class FontsCacheBuilder : MonoBehaviour {

	private const string PREBUILD_CHARACTERS = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_+=~`[]{}|\\\\:;\\\"'<>,.?/ ";
	
	[SerializeField] public PrebuildFontInfo[] prebuildFonts = null;
	
	private IEnumerator Start()
	{
		foreach (PrebuildFontInfo i in prebuildFonts)
		{
			// Only dynamic fonts build glyphs at runtime. Other fonts are skipped but still take a
			// frame.
			if (i.font.dynamic)
			{
				i.font.RequestCharactersInTexture(PREBUILD_CHARACTERS, i.fontSize, i.fontStyle);
			}
			yield return null; // perform font building asynchronously
		}
	}
	
	[System.Serializable]	
	public class PrebuildFontInfo
	{
		/// <summary>
		/// The font to prebuild, plus the style and size whose glyphs are requested.
		/// </summary>
		public Font font = null;
		public FontStyle	fontStyle = FontStyle.Normal;
		public int		fontSize = 16;
	}
}
