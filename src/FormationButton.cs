/*
 * Button that records the character image GameObject passed to Initialize.
 */
using UnityEngine;

// 隊列画面にて各仲間を表すボタン

public class FormationButton : MonoBehaviour {
	// 新しい隊列に加わる仲間の画像
	public GameObject characterImage;
	public void Initialize (GameObject go)
	{
		characterImage = go;
	}

}
