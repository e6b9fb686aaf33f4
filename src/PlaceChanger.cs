/*
 * Builds the place picker inside mapListParent in two levels: InitZoneList shows zone buttons, and
 * a zone's button calls InitMapList to show that zone's places. Both clear the old buttons first
 * and list entries in reverse of the lookup order. Picking a place or a boss writes the choice to
 * GameManager and hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaceChanger : MonoBehaviour {

	public GameObject mapSelectButtonPrefab;
	public GameObject zoneSelectButtonPrefab;
	public GameObject mapListParent;

	public void InitZoneList() {
		this.DestroyMapListButton();
		var zones = GameManager.placeDatabase.FindZones (GameManager.cleardPlaceId);
		zones.Reverse ();
		
		foreach (var z in zones) {
			var button = Instantiate (zoneSelectButtonPrefab);
			button.transform.SetParent (mapListParent.transform, false);
			button.GetComponent<MapSelectButton> ().Initialize (z.Id, z.LocalizedName(), this.gameObject, false, z.Difficulty, z.Image);
		}
	}

	public void InitMapList(int zoneId) {
		this.DestroyMapListButton ();
		// Places are looked up from the cleared ids, and only those whose ZoneId matches get a
		// button. A place is marked cleared if its own id is in the cleared list, and highlighted
		// if it is the current place.
		var places = GameManager.placeDatabase.FindPlaces (GameManager.cleardPlaceId);
		places.Reverse ();
		
		foreach(var p in places){
			if (p.ZoneId == zoneId) {
				var button = Instantiate(mapSelectButtonPrefab);
				var clear = GameManager.cleardPlaceId.Contains(p.Id);
				button.transform.SetParent(mapListParent.transform, false);
				button.GetComponent<MapSelectButton>().Initialize(p.Id, p.LocalizedName(), this.gameObject, clear);
				button.GetComponent<BossButton>().Initialize(p.Id, this.gameObject);
				if(GameManager.placeId == p.Id){
					button.GetComponent<MapSelectButton>().currentPlaceBackground.SetActive(true);
				}
			}
		}
	}

	public void Exec(int placeId) {
		GameManager.placeId = placeId;
		gameObject.SetActive(false);
	}

	public void EncountBoss(int placeId) {
		GameManager.bossId = placeId;
		gameObject.SetActive(false);
	}

	//全てのマップ選択ボタンを削除（初期化）
	private void DestroyMapListButton() {
		// Removal finds buttons by the MapSelectButton tag, so any button prefab without that tag
		// would stay in the list.
		var tagged = GameObject.FindGameObjectsWithTag ("MapSelectButton");
		foreach (var t in tagged) {
			Destroy(t);
		}
	}
}
