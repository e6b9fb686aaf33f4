/*
 * Rebirth point pool spent one point at a time on experience, money or drop levels, each level
 * worth 0.5 uprate. Points are only moved between pool and levels, so the total changes only
 * through AddRebirthPoint, which adds 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class RebirthManager : MonoBehaviour {
	[HideInInspector]
	public int RemainRebirthPoint;
	[HideInInspector]
	public int expLevel;
	[HideInInspector]
	public int moneyLevel;
	[HideInInspector]
	public int dropLevel;

	public void LevelupExp() {
		if(RemainRebirthPoint >= 1) {
			RemainRebirthPoint--;
			expLevel++;
		} else {
			CommonCtrl.instance.CreateNotification("Require: Point");
		}
	}
	public void LevelupMoney() {
		if(RemainRebirthPoint >= 1) {
			RemainRebirthPoint--;
			moneyLevel++;
		} else {
			CommonCtrl.instance.CreateNotification("Require: Point");

		}
	}
	public void LevelupDrop() {
		if(RemainRebirthPoint >= 1) {
			RemainRebirthPoint--;
			dropLevel++;
		} else {
			CommonCtrl.instance.CreateNotification("Require: Point");

		}
	}

	public void AddRebirthPoint() {
		RemainRebirthPoint += 2;
	}

	public int TotalRebirthPoint() {
		return RemainRebirthPoint + expLevel + moneyLevel + dropLevel;
	}

	/// <summary>
	/// For 5 diamonds every spent level is refunded, so 1 remaining with levels 2, 1 and 0 gives 4
	/// remaining and all levels 0.
	/// </summary>
	public void ResetRebirthPoint() {
		if (GameManager.playerManager.SpentDiamond(5)) {
			RemainRebirthPoint = TotalRebirthPoint();
			expLevel = 0;
			moneyLevel = 0;
			dropLevel = 0;
		} else {
			CommonCtrl.instance.CreateNotification("Need 5 diamonds");
		}
	}

	public bool Rebirthed() {
		return TotalRebirthPoint() >= 1;
	}

	/// <summary>
	/// Each level adds 0.5, so 3 levels give 1.5.
	/// </summary>
	public double TotalExpUprate() {
		return expLevel * 0.5;
	}

	public double TotalMoneyUprate() {
		return moneyLevel * 0.5;
	}

	public double TotalDropUprate() {
		return dropLevel * 0.5;
	}
}
