/*
 * Button in the place picker, used for zones and for places. A zone button's SelectZone asks
 * PlaceChanger to list places, passing the stored id as the zone id. A place button's SelectMap
 * sets the current place, clears the boss choice with -1, shows the next place's name and hides
 * the picker.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapSelectButton : MonoBehaviour {

	public Text placeName;
	public GameObject currentPlaceBackground;
	public GameObject cleared;
	public Text difficulty;
	public List<Image> zoneImage;

	private int placeId;
	private GameObject placeChanger;

	public void Initialize(int id, string name, GameObject go, bool isclear, int difficultyNum, string image) {
		difficulty.text = ConvertDifficulty(difficultyNum);
		foreach(var i in zoneImage) {
			i.sprite = Resources.Load<Sprite>("Enemies/" + image);
		}

		Initialize(id, name, go, isclear);
	}

	public void Initialize(int id, string name, GameObject go, bool isclear) {
		placeId = id;
		placeName.text = name;
		placeChanger = go;
		cleared.SetActive(isclear);
	}

	/// <summary>
	/// Below 14 the value gives that many ★; from 14 up, 13 is taken off and the rest gives ☆, so 5
	/// shows five ★ and 15 shows two ☆.
	/// </summary>
	private string ConvertDifficulty(int num) {
		if(num < 14) {
			return new string('★', num);
		} else {
			num -= 13;
			return new string('☆', num);
		}
	}

	public void SelectMap() {
		GameManager.placeId = placeId;
		GameManager.bossId = -1;
		BattleCtrl.instance.nextPlaceText.text = GameManager.placeDatabase.FindPlace(GameManager.placeId).LocalizedName();
		BattleCtrl.instance.battleInfoAnim.SetBool("NextPlace", true);
		GameManager.trophyManager.Clear (TrophyData.FIRST_MAP_CHANGE);
		placeChanger.SetActive(false);
		SoundManager.instance.TapButton();
	}

	public void SelectZone() {
		placeChanger.GetComponent<PlaceChanger> ().InitMapList (placeId);
		SoundManager.instance.TapButton();
	}
}
