/*
 * Destroys the GameObject it is attached to whenever DoIt is called.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour {
	public void DoIt ()
	{
		Destroy (gameObject);
	}
}
