/*
 * Drives the formation screen, where each slot in formationPanels shows the starter whose Position
 * equals its index, and Position -1 means unplaced. Tapping a filled slot unplaces that player.
 * Tapping an empty slot remembers it in selectedPosition and fills a chooser with one entry per
 * player, and SelectPlayer then places the chosen player there. Every change redraws the slot
 * images and the stats summary, keeping between one and five players placed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Formation ui controller
/// </summary>
public class FormationCtrl : MonoBehaviour
{
    public List<GameObject> formationPanels;

    public GameObject hidePlayerSelectPanel;

    public GameObject playerListTogglePrefab;

    public GameObject playerListParent;

    public GameObject popupHirePanel;

    public Text playerInfo;

    private List<Player> players;

    private int selectedPosition;

    void Start()
    {
        SoundManager.instance.TapButton();
        // -1 means no slot chosen yet.
        selectedPosition = -1;
        players = GameManager.playerManager.players;
        DisplayPlayersImage();
        popupHirePanel.SetActive(false);
        ShowInfo();
    }

    private void DisplayPlayersImage()
    {
        // All slot images are hidden first so slots emptied since the last draw don't keep a stale
        // picture.
        var elements = GameObject.FindGameObjectsWithTag("FormationPanelButton");
        foreach (var panel in elements)
        {
            panel.GetComponent<FormationButton>().characterImage.SetActive(false);
        }
        foreach (var player in GameManager.playerManager.Starter())
        {
            GameObject targetFormation = formationPanels [player.Position];
            // Only an empty entry in the list is caught here; the return leaves any later starters
            // undrawn.
            if (targetFormation == null)
            {
                print("Illegal player position exception");
                return;
            }
            FormationButton f = targetFormation.GetComponent<FormationButton>();
            f.characterImage.GetComponent<Image>().sprite = BaseCharacter.GetSprite(player, "Players");
            f.characterImage.SetActive(true);
        }
    }

    public void ClickFormation(int position)
    {
        selectedPosition = position;
        var matchedPlayers = from player in players where player.Position == position select player;
        // At most one occupant is handled: it is unplaced, and the method returns before the
        // chooser opens.
        foreach (var player in matchedPlayers)
        {
            RemovePosition(player);
            DisplayPlayersImage();
            ShowInfo();
            return;
        }
        hidePlayerSelectPanel.SetActive(true);

        SetPlayerChooser();
        // on click sound
        SoundManager.instance.TapButton();
    }

    private void SetPlayerChooser()
    {
        foreach (var player in players)
        {
            var playerListObj = Instantiate(playerListTogglePrefab);
            playerListObj.transform.SetParent(playerListParent.transform, false);
            playerListObj.GetComponentInChildren<Text>().text = player.LocalizedName();

            PlayerListToggleScript playerListScript = playerListObj.GetComponent<PlayerListToggleScript>();
            playerListScript.player = player;
            playerListScript.image.sprite = BaseCharacter.GetSprite(player, "Players");
            // Gives each entry a reference back to this controller and to its player.
            playerListScript.formationCtrl = this;
        }
    }

    public void SelectPlayer(Player player)
    {
        // select player for playerTarget
        if (selectedPosition == -1)
        {
            print("Illegal position error");
        }
        // The count includes the chosen player if it already holds another slot, so with five
        // placed no one can be moved either.
        if (CountPositionedPlayer() >= 5)
        {
            CommonCtrl.instance.CreateNotification("Max player num  = 5");
        }
        else 
        {
            player.Position = selectedPosition;
        }
        RedrawFormation();
        ShowInfo();
    }

    public void RedrawFormation()
    {
        DisplayPlayersImage();
        HidePlayerSelectPanel();
    }

    private void RemovePosition(Player player)
    {
        SoundManager.instance.TapButton();
        if (selectedPosition == -1)
        {
            print("Illegal position error");
        }

        // Refuses to unplace the last placed player: with one placed, the notification shows and
        // Position stays.
        if (CountPositionedPlayer() <= 1)
        {
            CommonCtrl.instance.CreateNotification("Least player num  = 1");
            return;
        }
        player.Position = -1;
    }

    private void OrderPosition()
    {
    }

    private int CountPositionedPlayer()
    {
        return players.Where(player => player.Position != -1).Count();
    }

    private void HidePlayerSelectPanel()
    {
        // Destroys every object tagged Temporary before hiding the chooser panel.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Temporary") ;
        foreach (GameObject obj in objs) {
            Destroy(obj);
        }

        hidePlayerSelectPanel.SetActive(false);
    }

    public void ShowInfo()
    {
        // Modifiers are fractions shown as percentages, e.g. a drop rate of 0.25 displays as
        // "Drop+: 25%".
        playerInfo.text = "PlayerNum: " + GameManager.playerManager.Starter().Count + "/5\n" + 
        "TotalPower: " + GameManager.playerManager.TotalStrength() + "\n" +
        "Drop+: " + GameManager.playerManager.TotalDropRate() * 100 + "%\n"+
        "Exp+: " + GameManager.playerManager.TotalExpMod() * 100 + "%\n"+
        "Money+: " + GameManager.playerManager.TotalMoneyMod() * 100 + "%";
    }
}
