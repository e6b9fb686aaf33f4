using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the text and OK button that callers fill in and wire up when showing a confirmation.
/// </summary>
public class CommonConfirmPanel : MonoBehaviour {
	public Text description;
	public Button OKButton;
	// Use this for initialization
	void Start () {
	
	}
}
