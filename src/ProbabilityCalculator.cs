/*
 * Draws random numbers by reseeding Unity's generator from four cryptographic random bytes on
 * every call, and turns each draw into a yes/no check or a rarity tier.
 */
using System;
using System.Security.Cryptography;

public static class ProbabilityCalculator
{
	public static double GetRandomValue()
	{
		var randomBytes = new byte[4];
		var rnd = new RNGCryptoServiceProvider();
		rnd.GetBytes(randomBytes);
		rnd.Dispose();
		var seed = BitConverter.ToInt32(randomBytes, 0);
		UnityEngine.Random.seed = seed;
		return UnityEngine.Random.value;
	}

	public static bool Judge (double probability)
	{
		// Passes when the roll is at or below probability, so 0.3 passes about 30% of the time.
		if (GetRandomValue () > probability) {
			return false;
		}
		return true;
	}

	private const double   RARE1       = 0.35;
	private const double   RARE2       = 0.20;
	private const double   RARE3       =	0.05;

	/// <summary>
	/// Decides the rarity.
	/// <returns>rarity number</returns>
	/// </summary>
	public static int DecideRarity()
	{
		var  probability = GetRandomValue ();
		// Thresholds are checked from rarest up, so they act as cumulative bands. For example, a
		// roll of 0.1 misses 0.05 but is below 0.20, giving 2, and any roll of 0.35 or more gives
		// 0.
		if (probability < RARE3) {
			return 3;
		} else if (probability < RARE2) {
			return 2;
		}else if (probability < RARE1) {
			return 1;
		}
		return 0;
	}

	public static int DecideRarityForEquipEffect()
	{
		var  probability = GetRandomValue ();
		// Below 0.05 gives 3, below 0.3 gives 2, and the rest give 1, so this method never returns
		// 0.
		if (probability < RARE3) {
			return 3;
		} else if (probability < 0.3) {
			return 2;
		}
		return 1;
	}
}
