/*
 * Shared helpers: GUID-based unique strings, random numbers from Unity's generator reseeded with
 * cryptographic bytes on each call, a set of distinct random positions, and rarity names and color
 * tags for equipment. EquipNameWithColor relies on EquipRareType to turn a rarity number into a
 * tier name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;

public static class Toolbox
{
	// 5x5方眼で最大位置は9
	private const int maxPosition = 9;
	// 最大の文字の数
	private const int maxCharacter = 6;

	/*
	 * Generate unique string from GUID.
	 * Each string is output as 32 length string without "-"(hyphen) because of "N" option.
	 * Example :  62e27e64dcf4454999fabf6abd776697
	 * 
	 * 
	 * After considering length of unique id, there is NO POSITIVE benefit to increase it beyond length 64. It's fast enough.
	 * http://stackoverflow.com/questions/17764506/generate-id-in-c-sharp-regarding-performance
	 * 
	 */
	public static string GenerateUniqueString()
	{
		return Guid.NewGuid().ToString("N");
	}

	public static string GenerateUniqueString(int length)
	{
		// The GUID text is 32 characters long, so length must be between 0 and 32; a larger value
		// makes Substring throw.
		return GenerateUniqueString ().Substring (0, length);
	}
		
	public static float GetRandomFloat()
	{
		UnityEngine.Random.seed = GenerateSeed ();
		return UnityEngine.Random.value;
	}

	public static int GetRandomInt(int start, int end)
	{
		UnityEngine.Random.seed = GenerateSeed ();
		// Unity's integer Range excludes end, so GetRandomInt(0, 9) yields 0 through 8.
		return UnityEngine.Random.Range(start, end);
	}

	private static int GenerateSeed()
	{
		var generator = new RNGCryptoServiceProvider();
		var seed = new byte[4];
		generator.GetBytes(seed);
		generator.Dispose();
		return BitConverter.ToInt32(seed, 0);
	}

	/// <summary>
	/// Generates the random position.
	/// For exmple, following exmaple is sorted position 2(3) 5(6) 6(7) 7(8) 9(10);
	/// 11										26 27 28
	/// 13										29
	/// 14 15 16 17 18							30 31
	/// 20										32 33 34
	/// 22 23 24 25 (26) 26(27) 27(28) 32(35)	35
	/// 
	/// <returns>The random position.</returns>
	/// </summary>
	public static List<int> RandomPosition()
	{
		var set = new HashSet<int> ();
		int i = 0;
		do{
			// Only values new to the set are counted, so the loop draws until six distinct
			// positions from 0 to 8 are collected. If maxCharacter were greater than maxPosition,
			// the loop would never end.
			if (set.Add (GetRandomInt(0, maxPosition))){
				++i;
			}
		} while (i < maxCharacter);

		return set.ToList ();
	} 

	/// <summary>
	/// Returns equip name with color by string tag.
	/// </summary>
	public static string EquipNameWithColor(BaseEquip e, bool baseBlack = false)
	{
		// The base color stays in use only for Normal rarity and for unknown rarities, which are
		// logged first.
		var color = baseBlack ? "<color=black>" : "<color=white>";

		switch (EquipRareType(e.Rarity)) {
		case "Normal":
			break;
		case "Magic":
			color = "<color=green>";
			break;
		case "Rare":
			color = "<color=orange>";
			break;
		case "Legend":
			color = "<color=red>";
			break;
		default:
			UnityEngine.Debug.Log ("Unexpected");
			break;
		}

		return color + e.LocalizedName () + "</color>";
	}

	/// <summary>
	/// Returns the equip rare type.
	/// </summary>
	public static string EquipRareType(int rarity)
	{
		switch (rarity) {
		case 0:
			return "Normal";
		case 1:
			return "Magic";
		case 2:
			return "Rare";
		case 3:
			return "Legend";
		default:
			return "Unknown";
		}
	}
}
