/*
 * Records cleared trophy numbers in a set so each trophy is awarded once. The first clear of a
 * number shows a localized notification and adds that trophy's diamonds. The set must be assigned
 * before Clear is first called.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;

public class TrophyManager : MonoBehaviour {

	public HashSet<int> trophy;

	void Start () 
	{

	}

	/// <summary>
	/// Trophy is cleared only ONCE.
	/// When clear detected, it shows notification on screen.
	/// </summary>
	public bool Clear(int number)
	{
		if (this.trophy.Add(number)) {
			CommonCtrl.instance.ShowTrophyNotification (LocalizeManager.FindUIText(TrophyData.FindFromNumber (number).Description));
			GameManager.playerManager.AddDiamond (TrophyData.FindFromNumber (number).Diamond);

			return true;
		}

		return false;
	}
}
