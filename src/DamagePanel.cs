/*
 * Destroys the panel's own GameObject whenever DestroyMe is called.
 */
using UnityEngine;

public class DamagePanel : MonoBehaviour
{
	public void DestroyMe()
	{
		Destroy (gameObject);
	}
}
