/*
 * Destroys the whole game object this component sits on when DestroyMe is called.
 */
using UnityEngine;

public class AttackedEffect : MonoBehaviour {

	public void DestroyMe() {
		Destroy(gameObject);
	}

}
