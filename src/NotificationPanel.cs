/*
 * Removes the panel's own GameObject when PanelDestroy is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanel : MonoBehaviour {

	public void PanelDestroy() {
		Destroy(gameObject);
	}
}
