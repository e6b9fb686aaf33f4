/*
 * On Awake, deactivates the listed objects, then creates the game and sound manager prefabs only
 * when their static instances don't exist yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bootstrap : MonoBehaviour {

	public GameObject gameManagerPrefab;
	public GameObject soundManagerPrefab;
    public List<GameObject> DisableGO;

    void Awake()
    {
        foreach (var d in DisableGO)
        {
            d.SetActive(false);
        }
		// The null checks keep a second manager from being created when one already exists.
		if (GameManager.instance == null)
			Instantiate (gameManagerPrefab);
		if (SoundManager.instance == null)
			Instantiate (soundManagerPrefab);
    }
}
