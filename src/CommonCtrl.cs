/*
 * Provides shared UI services through the static instance set in Awake, so it must exist before
 * other screens call in. It keeps at most one open menu window, spawns notification and trophy
 * toasts under its own transform, and reuses one confirm panel. It also exposes the sound-effect
 * and music sources that volume settings change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonCtrl : MonoBehaviour
{
    public GameObject notificationPrefab;

    public GameObject confirmPanel;

    public GameObject trophyPanelPrefab;

    public GameObject popupTutorial;

    public AudioSource seAudioSource;

    public AudioSource bgmAudioSource;

    private GameObject currentGameObject;
    public static CommonCtrl instance = null;
    /// <summary>
    /// A second copy destroys its own GameObject and returns, so instance stays the first one
    /// registered.
    /// </summary>
    void Awake()
    {
        // singleton.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            print("Unexpected");
            Destroy(this.gameObject);
            return;
        }
    }

    public void MoveOtherMenu(GameObject menuPrefab)
    {
        // Unity names an instantiated copy as the prefab name plus "(Clone)". Asking for the menu
        // that is already open therefore leaves it untouched, while asking for a different one
        // replaces it.
        string nextMenuName = menuPrefab.name + "(Clone)";
        if (currentGameObject != null && nextMenuName != currentGameObject.name )
        {
            Destroy(currentGameObject);
            DisplayMenu(menuPrefab);
        } else if( currentGameObject == null )
        {
            DisplayMenu(menuPrefab);
        }
    }

    private void DisplayMenu(GameObject menuPrefab)
    {
        currentGameObject = Instantiate(menuPrefab);
        currentGameObject.SetActive(true);
    }

    public void RemoveMenuWindow()
    {
        Destroy(currentGameObject);
    }

    public void CreateNotification(string notificationText)
    {
        var notification = Instantiate(notificationPrefab);
        notification.SetActive(true);
        // Passing false keeps the prefab's local layout rather than its world position.
        notification.transform.SetParent(this.transform, false);
        notification.GetComponentInChildren<Text>().text = notificationText;
        notification.GetComponent<Animator>().SetTrigger("Reveal");
    }

    public void ShowTrophyNotification(string txt)
    {
        var notification = Instantiate(trophyPanelPrefab);
        notification.SetActive(true);
        notification.transform.SetParent(this.transform, false);
        notification.GetComponentInChildren<Text>().text = txt;
    }

    public CommonConfirmPanel ShowConfirm(string desc)
    {
        confirmPanel.SetActive(true);
        CommonConfirmPanel c = confirmPanel.GetComponent<CommonConfirmPanel>();
        // Clearing earlier listeners leaves only the close action; callers add their own OK action
        // to the returned panel.
        c.OKButton.onClick.RemoveAllListeners();
        c.OKButton.onClick.AddListener(() =>
        {
            confirmPanel.SetActive(false);
        });
        c.description.text = desc;
        return c;
    }

    public void ShowTutorial()
    {
        popupTutorial.SetActive(true);
    }
}
