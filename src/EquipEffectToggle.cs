/*
 * Icon toggle for one equipment effect: Initialize sets its sprite and the target text, and a tap
 * writes the effect's description there.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipEffectToggle : MonoBehaviour {
	public Image image;
	[HideInInspector]
	public EquipEffect effect;
	[HideInInspector]
	public Text description;
	public void Initialize(Text t, EquipEffect e){
		description = t;
		effect = e;
		image.sprite = e.Sprite();
	}

	public void Tapped (){
		description.text = effect.Description;
		SoundManager.instance.TapButton ();
	}
}
