/*
 * Keeps one audio player alive across scene loads and plays sound effects through its AudioSource,
 * choosing a random clip from the attack, guard or evade list.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance = null;
	public AudioClip[] attacks;
	public AudioClip[] evades;	
	public AudioClip[] guards;
	public AudioClip tapButton;
	[SerializeField]private AudioClip alert;
	public AudioSource audioSource;

	void Awake () 
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			// A later copy destroys its own object, so the first instance stays the only one.
			Destroy (gameObject);	
		}

		DontDestroyOnLoad (gameObject);

		audioSource = GetComponent<AudioSource> ();
	}

	public void AttackRandom()
	{
		// The integer Range excludes its upper bound, so the index stays inside the array. An
		// empty array gives index 0, and indexing it throws.
		int number = Random.Range (0, this.attacks.Length);
		audioSource.PlayOneShot (this.attacks [number]);
	}

	public void Guard()
	{
		int number = Random.Range (0, this.guards.Length);
		audioSource.PlayOneShot (this.guards [number]);
	}

	public void Evade()
	{
		int number = Random.Range (0, this.evades.Length);
		audioSource.PlayOneShot (this.evades [number]);
	}

	public void TapButton()
	{
		audioSource.PlayOneShot (this.tapButton);
	}


	public void Alert()
	{
		audioSource.PlayOneShot (this.alert);
	}

}
