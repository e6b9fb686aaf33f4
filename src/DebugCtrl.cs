/*
 * Debug helpers: a per-frame readout of battle time, timer base, elapsed seconds and current
 * place. It also has button actions that mark places cleared, add mercenaries, grant experience
 * and money, and give diamonds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugCtrl : MonoBehaviour
{
    public Text debugText;

    // Update is called once per frame
    void Update()
    {
        // Rebuilt from scratch every frame, looking up BattleCanvas by name each time.
        debugText.text = "BTnow:" + GameObject.Find("BattleCanvas").GetComponent<BattleCtrl>().CurrentTime + "\n";
        debugText.text += "BT:" + GameManager.timer.baseTime + "\n";
        debugText.text += "Elapsed:" + GameManager.timer.ElapsedSecond() + "\n";
        debugText.text += "Place:" + GameManager.placeId + "\n";
        debugText.text += "\n";
    }

    public void Clear()
    {
        // Marks place ids from 0 up to at most 14 as cleared, stopping earlier if fewer places
        // exist.
        for (var i = 0; i < GameManager.placeDatabase.CountPlaceNum (); i++)
        {
            GameManager.cleardPlaceId.Add(i);
            if (i == 14)
            {
                break;
            }
        }
    }

    public void Crash(int i)      
    {      
        Crash(i++);      
    }

    public void AddMercenary() {
        foreach (KeyValuePair<Player, int> pair in GameManager.playerDatabase.GetMercenaries() )
        {
            // Id 1 is skipped; ids 2 and 3 are placed at positions 2 and 3.
            Player player = pair.Key;
            if (player.Id == 1)
            {continue;}
            GameManager.playerManager.AddPlayer(player);
            if (player.Id == 1) { player.Position = 1; }
            if (player.Id == 2) { player.Position = 2; }
            if (player.Id == 3) { player.Position = 3; }
        }
    }

    public void Levelup () {
        GameManager.playerManager.AddExperienceAndSetLevel(100000000);
        GameManager.playerManager.Money += 1000000000;
    }

    public void AddDia() {
        Soomla.Store.StoreInventory.GiveItem(DiamondAssets.CURRENCY_ID, 100);
    }
}
