/*
 * Measures time elapsed since a stored base time, in seconds or in whole minutes capped at 1440
 * (one day), and reports whether at least one full minute has passed.
 */
using UnityEngine;
using LitJson;
using System;

public class Timer : MonoBehaviour {

	private const int LEAST_HOUCHI_MINUTES = 1;
	public DateTime baseTime;

	public void SetBaseTimeFromNow()
	{
		baseTime = DateTime.Now;
	}

	public DateTime GetCurrentTime()
	{
		return DateTime.Now;
	}

	public int ElapsedSecond()
	{
		DateTime now = DateTime.Now;
		int diff = (int)(now - baseTime).TotalSeconds;

		return diff;
	}

	public bool IsReachHouchiTime()
	{
		if (GetHouchiMinutes () >= LEAST_HOUCHI_MINUTES) {
			return true;
		}

		return false;
	}

	public int GetHouchiMinutes()
	{
		DateTime now = DateTime.Now;
		// Minutes are truncated and capped; for example, 2000 elapsed minutes reports 1440 and 59
		// seconds reports 0.
		int diffMinutes = (int)(now - baseTime).TotalMinutes;
		if (diffMinutes > 1440) {
			diffMinutes = 1440;
		}

		return diffMinutes;
	}

	public bool AcrossDay()
	{
		return false;
	}

}
