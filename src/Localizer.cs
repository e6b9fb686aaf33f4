/*
 * On start, replaces the attached Text component's content with the localized string for key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localizer : MonoBehaviour {

	public string key;

	private void Start()
	{
		GetComponent<Text> ().text = LocalizeManager.FindUIText (key);
	}

}
