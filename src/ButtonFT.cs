/*
 * On mouse press, starts a coroutine that waits 0.4 seconds and then ends.
 */
using UnityEngine;
using System.Collections;

public class ButtonFT : MonoBehaviour {

	public Transform effectToPlay;
	public Vector3 effectPos;
	public float effectAngle;

	private void OnMouseDown() {
		StartCoroutine(PlayEffect());
	}

	private IEnumerator PlayEffect(){
		yield return new WaitForSeconds(0.4f);
	}
}
