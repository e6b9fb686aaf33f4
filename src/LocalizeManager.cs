/*
 * Chooses "jp" or "en" from the device or the game setting, and looks up UI strings by key in a
 * JSON text resource picked by the current language.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class LocalizeManager : MonoBehaviour {

	// English is base language thus does not have any options.
	public static string GetSystemLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese)
			return "jp";

		return "en";
	}

	// Return currently selected language.
	public static string Language()
	{
		if (GameManager.language == "jp") {
			return "jp";
		}

		return "en";
	}

	/**
	 * Find key from json file which is determined by current language setting.
	 */
	public static string FindUIText(string key)
	{
		// Any language setting other than "jp" uses the English resource.
		string language = GameManager.language == "jp" ? "uitext_jp" : "uitext";
		TextAsset textAsset = Resources.Load ("Text/" + language)  as TextAsset;

		string value;

		try{
			// The resource is loaded and parsed again on every call. A missing key, a missing
			// resource or any parse failure is printed and yields an empty string, so callers
			// never see an exception from this method.
			JsonData jsonData = JsonMapper.ToObject (textAsset.text);
			value = (string)jsonData [key];
		}catch(System.Collections.Generic.KeyNotFoundException k) {
			MonoBehaviour.print("keynotfound:" + k);
			value = string.Empty;
		}catch(System.Exception e) {
			MonoBehaviour.print("UnknownException:" + e);
			value = string.Empty;
		}

		return value;
	}
}
