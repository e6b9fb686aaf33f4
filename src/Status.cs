/*
 * Maps lower-case effect names to the Effect enum. Any other string, including different casing or
 * null, falls to the default branch, which logs the value and returns UNKNOWN.
 */
using UnityEngine;


public class Status
{
	public enum Effect
	{
		NONE,
		STUN,
		SILENCE,
		POWERUP,
		POWERDOWN,
		DEFENCEUP,
		DEFENCEDOWN,
		UNKNOWN
	}

	public static Effect SetEffect(string effect)
	{
		switch (effect)
		{
			case "none":
				return Effect.NONE;
			case "stun":
				return Effect.STUN;
			case "silence":
				return Effect.SILENCE;
			case "powerup":
				return Effect.POWERUP;
			case "powerdown":
				return Effect.POWERDOWN;
			case "defenceup":
				return Effect.DEFENCEUP;
			case "defencedown":
				return Effect.DEFENCEDOWN;
			default:
				Debug.Log("Unexpected status effect:" + effect);
				return Effect.UNKNOWN;
		}
	}
}
