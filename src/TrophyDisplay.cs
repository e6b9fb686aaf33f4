/*
 * Fills one trophy row in the UI: the trophy object is shown only when acquired, and the
 * description and diamond count are always written.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrophyDisplay : MonoBehaviour {

	public GameObject trophy;
	public Text trophyDescripton;
	public Text diamondNum;

	public void Initialize(bool acquired, string description, int num) {
		if (acquired)
			trophy.SetActive (true);
		else
			trophy.SetActive (false);

		this.trophyDescripton.text = description;
		this.diamondNum.text = num.ToString ();
	}
}
