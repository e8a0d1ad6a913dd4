/*
 * Supplies the game's colours: a static table of neon cube colours that is shared by all instances
 * and filled on first lookup, spell UI colours parsed from HTML strings, and a mapping from colour
 * definitions to those UI colours. Each instance picks a random neon colour at Start and tints its
 * renderer with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColourSetter : MonoBehaviour {
	/// <summary>
	/// The table is static, so one table serves every ColourSetter and every static caller.
	/// </summary>
	static Dictionary<ColourDefs, Color> neonColourDict = new Dictionary<ColourDefs, Color>();

	public Color randCol;

	public ColourSetter()
	{	
	}

	void Start () {
		// Random.Range with ints excludes the maximum, so this picks 1..Count; the dictionary is
		// empty here until the first GetColour runs Init, so the first cube gets index 1 (Purple).
		randCol = GetColour (UnityEngine.Random.Range (1, neonColourDict.Count + 1));
		// Renderer.material gives this renderer its own material copy, so the tint does not change
		// other objects that share the asset.
		GetComponent<Renderer> ().material.color = randCol;
	}

	public static void Init() {
		// The count check makes Init cheap to call on every lookup, and the entries are added only
		// once.
		if (neonColourDict.Count == 0) {
			neonColourDict.Add (ColourDefs.Purple, new Color (230 / 255f, 0, 255 / 255f));//E600FF
			neonColourDict.Add (ColourDefs.Teal, new Color (0, 255 / 255f, 205 / 255f));//00FFCD
			neonColourDict.Add (ColourDefs.Orange, new Color (255 / 255f, 58 / 255f, 0));//FF3A00
			neonColourDict.Add (ColourDefs.Green, new Color (20 / 255f, 255 / 255f, 0));//14FF00
			neonColourDict.Add (ColourDefs.Yellow, new Color (233 / 255f, 255 / 255f, 0));//E9FF00
			neonColourDict.Add (ColourDefs.Blue, new Color (0, 0, 255 / 255f));//0000FF
			neonColourDict.Add (ColourDefs.Red, new Color (230 / 255f, 0, 0));//E60000
		}
	}

	public static Color GetColour(int index) {
		// The int is cast straight to ColourDefs, so it must equal an enum value that is in the
		// table.
		return GetColour ((ColourDefs)index);
	}

	public static Color GetColour(ColourDefs colourDef) {
		Init ();
		if (neonColourDict.ContainsKey (colourDef)) {
			return neonColourDict [colourDef];
		} else {
			// Definitions missing from the table, such as the greys, log an error and fall back to
			// white.
			Debug.LogError ("Missing colour: " + colourDef);
		}
		return Color.white;
	}

	public static Color GetUIColourBySpell(SpellType spellType) {
		// Spell types with no case below keep this grey.
		Color colour = Grey ();
		switch (spellType) {
		case SpellType.Freeze:
			ColorUtility.TryParseHtmlString ("#0066FFFF", out colour);//0066FF
			break;
		case SpellType.Haste:
			ColorUtility.TryParseHtmlString ("#FF2F2FFF", out colour);//FF2F2F
			break;
		case SpellType.Cubes:
			ColorUtility.TryParseHtmlString ("#00F02AFF", out colour);//00F02A
			break;
		case SpellType.Shape:
			ColorUtility.TryParseHtmlString ("#FFE900FF", out colour);//FFE900
			break;
		case SpellType.Move:
			ColorUtility.TryParseHtmlString ("#FF8D13FF", out colour);//FF8D13
			break;
		case SpellType.Hold:
			ColorUtility.TryParseHtmlString ("#00EAFFFF", out colour);//00EAFF
			break;
		case SpellType.Piece:
			ColorUtility.TryParseHtmlString ("#FF47FAFF", out colour);//FF47FA
			break;
		}
		return colour;
	}
		
	/// <summary>
	/// Each neon colour maps to one spell's UI colour; DarkGrey has its own fixed value, and
	/// LightGrey and anything else return grey.
	/// </summary>
	public static Color GetUIColour(ColourDefs colDef) {
		switch (colDef) {
		case ColourDefs.Yellow:
			return GetUIColourBySpell (SpellType.Shape);
		case ColourDefs.Red:
			return GetUIColourBySpell (SpellType.Haste);
		case ColourDefs.Blue:
			return GetUIColourBySpell (SpellType.Freeze);
		case ColourDefs.Green:
			return GetUIColourBySpell (SpellType.Cubes);
		case ColourDefs.Teal:
			return GetUIColourBySpell (SpellType.Hold);
		case ColourDefs.Purple:
			return GetUIColourBySpell (SpellType.Piece);
		case ColourDefs.Orange:
			return GetUIColourBySpell (SpellType.Move);
		case ColourDefs.DarkGrey:
			return new Color (0.2f, 0.2f, 0.2f);
		case ColourDefs.LightGrey:
			return Grey ();
		default:
			return Grey ();
		}
	}

	static Color Grey() {
		return new Color (180 / 255f, 180 / 255f, 180 / 255f);
	}
}
