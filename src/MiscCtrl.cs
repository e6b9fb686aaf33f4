/*
 * Runs the settings-and-extras menu. On start it copies language, auto-sell, music and sound state
 * from GameManager into its toggles, shows remaining rebirth points and subscribes to store
 * purchase events. The other handlers write choices straight back to GameManager. Skill reset,
 * inventory and rebirth actions go through CommonCtrl's shared confirm panel, attaching their
 * action to its OK button after ShowConfirm resets it. Diamond costs go through SpentDiamond, and
 * a false result becomes a no_diamond notification.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller class of "Misc" menu scene. Contain many misc stuffs.
/// </summary>
public class MiscCtrl : MonoBehaviour
{
    public Toggle EnToggle;

    public Toggle JpToggle;


    public GameObject purchaseTypePrefab;

    public GameObject purchaseTypeParent;

    // Hide at the first
    public GameObject popupPurchasePanel;

    public Toggle NormalAutoSellToggle;

    // trohy
    public GameObject trophyContentPanel;

    public GameObject trophyContentPrefab;

    public GameObject trophyContentParent;

    public Toggle BGMToggle;

    public Toggle SEToggle;

    /// <summary>
    /// 0 selects drop, 1 experience, 2 money; set by SetRebirthType and read by TapRebirthLevelup.
    /// </summary>
    private int selectRebirthType = 0;

    public Text rebirthDescription;

    public Text rebirthPointTxt;

    public Toggle defaultRebirthToggle;

    /// <summary>
    /// Setting isOn from code raises onValueChanged when the value changes. This flag stays true
    /// until the end of Start, so ChangeLanguage and AutoSellToggleON skip the tap sound while
    /// Start is setting toggles.
    /// </summary>
    private bool selectByMenu = true;

    void Start()
    {
        SoundManager.instance.TapButton();
        // language button
        if (GameManager.language == "en")
        {
            // Any language other than en shows the Japanese toggle as on.
            EnToggle.isOn = true;
        }
        else
        {
            JpToggle.isOn = true;
        }

        // auto sell
        if (GameManager.autoSell == 0)
        {
            // autoSell 0 means off; any other value shows the toggle on.
            NormalAutoSellToggle.isOn = false;
        }
        else
        {
            NormalAutoSellToggle.isOn = true;
        }

        // bgm / se
        if (GameManager.bgmOn)
        {
            BGMToggle.isOn = true;
        }
        else
        {
            BGMToggle.isOn = false;
        }
        if (GameManager.seOn)
        {
            SEToggle.isOn = true;
        }
        else
        {
            SEToggle.isOn = false;
        }
        // Listeners are added only after the toggles are set, so the initial sync does not call
        // TapBGM or TapSE.
        BGMToggle.onValueChanged.AddListener((bool isOn) =>
        {
            TapBGM(isOn);
        });
        SEToggle.onValueChanged.AddListener((bool isOn) =>
        {
            TapSE(isOn);
        });
        // rebirth
        rebirthPointTxt.text = GameManager.rebirthManager.RemainRebirthPoint + " Point";
        // Starts on the drop option and shows its description.
        defaultRebirthToggle.isOn = true;
        SetRebirthType(0);

        selectByMenu = false;

        // Soomla
        Soomla.Store.StoreEvents.OnMarketPurchase += onMarketPurchase;
    }
    public void onMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        BattleCtrl.instance.InitStats();
    }
    /// <summary>
    /// Display the list of purchasable items
    /// </summary>
    public void DisplayPurchase()
    {
        SoundManager.instance.TapButton();
        // Packs are listed by ascending currency amount, and every entry's button closes the
        // purchase popup when clicked.
        foreach (var cp in Soomla.Store.StoreInfo.CurrencyPacks.OrderBy(cp => cp.CurrencyAmount))
        {
            var purchaseType = Instantiate(purchaseTypePrefab);
            purchaseType.transform.SetParent(purchaseTypeParent.transform, false);

            Button b = purchaseType.GetComponentInChildren<Button>();

            b.onClick.AddListener(() =>
            {
                popupPurchasePanel.SetActive(false);
            });
            // Assumes each pack is bought through the market. The store's localized price string
            // is preferred, falling back to the numeric price with two decimals, e.g. 0.99 becomes
            // "0.99".
            string priceText = ((Soomla.Store.PurchaseWithMarket)cp.PurchaseType).MarketItem.MarketPriceAndCurrency;
            if (string.IsNullOrEmpty(priceText))
            {
                priceText = ((Soomla.Store.PurchaseWithMarket)cp.PurchaseType).MarketItem.Price.ToString("0.00");
            }

            purchaseType.GetComponent<PurchaseType>().Initialize(priceText, cp.Name, cp.ItemId);
        }
    }


    public void ChangeLanguage(string lang)
    {
        // Skips the tap sound while Start is syncing toggles; the choice is saved at once.
        if (!selectByMenu) {
            SoundManager.instance.TapButton();
        }
        GameManager.language = lang;
        GameManager.instance.Save();
    }

    public void OpenHelp()
    {
        SoundManager.instance.TapButton();
        Application.OpenURL("http://help.example/game-help/");
    }

    public void QuitGame()
    {
        SoundManager.instance.TapButton();
        Application.Quit();
    }

    public void SkillRespec()
    {
        SoundManager.instance.TapButton();
        var confirm = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("description_reset_skillpoint"));
        // Costs 5 diamonds. On success, skills reset and the first-skill-reset trophy is cleared;
        // otherwise a no_diamond notice shows.
        confirm.OKButton.onClick.AddListener(() =>
        {
            // spend diamond
            if (GameManager.playerManager.SpentDiamond(5)) {
                GameManager.playerManager.ResetSkill();
                CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("skill_reset"));
                // achive trophy
                GameManager.trophyManager.Clear(TrophyData.FIRST_SKILL_RESET);
            } else {
            CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("no_diamond"));
            }
        });
    }

    public void AddMaxItem()
    {
        SoundManager.instance.TapButton();
        // Each purchase adds two slots at a price set by the size when the dialog opens: below 50
        // costs 1 diamond, 50 to 69 costs 2, and 70 and up costs 4. For example, MaxNum 48 shows
        // "48 -> 50" and costs 1 diamond.
        var nextMax = GameManager.equipManager.MaxNum + 2;
        var maxNumText = "\nMax: " + GameManager.equipManager.MaxNum + " -> " + nextMax;
        if (GameManager.equipManager.MaxNum < 50)
        {
            var confirm = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("description_increase_inventory_1") + maxNumText);
            confirm.OKButton.onClick.AddListener(() =>
            {
                if(GameManager.playerManager.SpentDiamond(1)) {
                    GameManager.equipManager.MaxNum += 2;
                    CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("item_add"));
                    GameManager.trophyManager.Clear(TrophyData.FIRST_ITEM_MAX_ENHANCE);
                    // Checked after the increase, so only the purchase that lands exactly on 50
                    // clears this trophy.
                    if(GameManager.equipManager.MaxNum == 50) {
                        GameManager.trophyManager.Clear(TrophyData.ITEM_50);
                    }
                }else {
                CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("no_diamond"));
                }
            });
        }
        else if (GameManager.equipManager.MaxNum < 70)
        {
            var confirm = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("description_increase_inventory_2") + maxNumText);
            confirm.OKButton.onClick.AddListener(() =>
            {
                // Middle tier: 2 diamonds per two slots, e.g. 68 becomes 70 and clears ITEM_70.
                if(GameManager.playerManager.SpentDiamond(2)) {
                    GameManager.equipManager.MaxNum += 2;
                    CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("item_add"));
                    if(GameManager.equipManager.MaxNum == 70) {
                        GameManager.trophyManager.Clear(TrophyData.ITEM_70);
                    }
                }else {
                CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("no_diamond"));
                }
            });
        }
        else
        {
            var confirm = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("description_increase_inventory_4") + maxNumText);
            confirm.OKButton.onClick.AddListener(() =>
            {
                // The 100 cap is enforced only in this tier and is checked when OK is clicked. For
                // example, 98 becomes 100 for 4 diamonds and clears ITEM_100, after which every
                // attempt fails.
                if(GameManager.equipManager.MaxNum >= 100) {
                    CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("fail_item_add"));
                }else if (GameManager.playerManager.SpentDiamond(4)) {
                    GameManager.equipManager.MaxNum += 2;
                    CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("item_add"));
                    if(GameManager.equipManager.MaxNum == 100) {
                        GameManager.trophyManager.Clear(TrophyData.ITEM_100);
                    }
                }else {
                    CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("no_diamond"));
                }
            });
        }
    }


    public void AutoSellToggleON()
    {
        if (!selectByMenu) {
            SoundManager.instance.TapButton();
        }
        // Maps the toggle to autoSell 1 when on and 0 when off.
        if (NormalAutoSellToggle.isOn)
        {
            GameManager.autoSell = 1;
        }
        else
        {
            GameManager.autoSell = 0;
        }
    }

    public void ShowTrophy()
    {
        SoundManager.instance.TapButton();
        trophyContentPanel.SetActive(true);
        // Old entries are destroyed first so repeated opens don't stack duplicates.
        foreach (Transform child in trophyContentParent.transform )
        {
            Destroy(child.gameObject);
        }
        foreach (var trophyData in TrophyData.trophyDataTable) 
        {
            var trophyObj = Instantiate(trophyContentPrefab);
            trophyObj.transform.SetParent(trophyContentParent.transform, false);
            bool currentData = false;
            // A linear scan of earned trophy ids marks this entry achieved if its Number is
            // present.
            foreach( int id in GameManager.trophyManager.trophy )
            {
                if( id == trophyData.Number )
                {
                    currentData = true;
                    break;
                }
            }
            trophyObj.GetComponent<TrophyDisplay>().Initialize(currentData, LocalizeManager.FindUIText(trophyData.Description), trophyData.Diamond);
        }
    }

    public void TapBGM(bool isOn)
    {
        GameManager.bgmOn = isOn;
        if (isOn)
        {
            // Music is muted by volume rather than stopped.
            CommonCtrl.instance.bgmAudioSource.volume = 1.0f;
        } else {
            CommonCtrl.instance.bgmAudioSource.volume = 0;
        }
    }

    public void TapSE(bool isOn)
    {
        GameManager.seOn = isOn;
        if (isOn)
        {
            // Sound effects use two sources, SoundManager's and CommonCtrl's, and both are set
            // together.
            SoundManager.instance.audioSource.volume = 1.0f;
            CommonCtrl.instance.seAudioSource.volume = 1.0f;
        } else {
            SoundManager.instance.audioSource.volume = 0;
            CommonCtrl.instance.seAudioSource.volume = 0;
        }
    }

    public void TapRebirthLevelup()
    {
        // Types other than 0, 1 and 2 open no dialog.
        switch ( selectRebirthType ) 
        {
            case 0:
            var confirmDrop = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("drop_levelup"));
            confirmDrop.OKButton.onClick.AddListener( () => 
            {
                GameManager.rebirthManager.LevelupDrop();
                rebirthPointTxt.text = GameManager.rebirthManager.RemainRebirthPoint + " Point";
                // After leveling up, the point text refreshes and the selection returns to the
                // drop option, keeping the toggle and selectRebirthType in step.
                defaultRebirthToggle.isOn = true;
                SetRebirthType(0);
            });
            break;
            case 1:
            var confirmExp = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("exp_levelup"));
            confirmExp.OKButton.onClick.AddListener( () => 
            {
                GameManager.rebirthManager.LevelupExp();
                rebirthPointTxt.text = GameManager.rebirthManager.RemainRebirthPoint + " Point";
                defaultRebirthToggle.isOn = true;
                SetRebirthType(0);
            });
            break;
            case 2:
            var confirmMoney = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("money_levelup"));
            confirmMoney.OKButton.onClick.AddListener( () => 
            {
                GameManager.rebirthManager.LevelupMoney();
                rebirthPointTxt.text = GameManager.rebirthManager.RemainRebirthPoint + " Point";
                defaultRebirthToggle.isOn = true;
                SetRebirthType(0);
            });
            break;

        }

    }

    public void TapRebirth()
    {
        var confirm = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("rebirth"));
        confirm.OKButton.onClick.AddListener(() =>
        {
            // Rebirth requires place 64 cleared. It then resets cleared places to just place 0,
            // moves to place 1, rebirths the party, replaces equipment with an empty list, grants
            // a rebirth point and quits the app.
            if(GameManager.cleardPlaceId.Contains(64)) {
                GameManager.cleardPlaceId = new HashSet<int>();
                GameManager.cleardPlaceId.Add(0);
                GameManager.placeId = 1;
                GameManager.playerManager.Rebirth();
                GameManager.equipManager.equips = new List<BaseEquip>();
                GameManager.rebirthManager.AddRebirthPoint();
                Application.Quit();
            }else {
                CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("rebirth_warning"));
            }
        });
    }

    public void TapRebirthReset()
    {
        var confirm = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("rebirth_reset"));
        confirm.OKButton.onClick.AddListener(() =>
        {
            // Same point refresh and return to the drop option as after a level-up.
            GameManager.rebirthManager.ResetRebirthPoint();
            rebirthPointTxt.text = GameManager.rebirthManager.RemainRebirthPoint + " Point";
                defaultRebirthToggle.isOn = true;
                SetRebirthType(0);
        });
    }

    public void SetRebirthType(int type)
    {
        // Stores the option and refreshes its description; Start and each confirmed rebirth action
        // pass 0.
        selectRebirthType = type;
        SetRebirthDescription(type);
    }

    private void SetRebirthDescription(int type)
    {
        // An index other than 0, 1 or 2 leaves the description empty. Each text shows the current
        // level and fixed +50% wording.
        string txt = string.Empty;
        if( type == 0)
        {
            txt = LocalizeManager.FindUIText("rebirth_skill_drop") + "\nLv " + GameManager.rebirthManager.dropLevel + "\n" + LocalizeManager.FindUIText("rebirth_skill_desc") + "Drop+ 50%";
        }else if ( type == 1)
        {
            txt = LocalizeManager.FindUIText("rebirth_skill_exp") + "\nLv " + GameManager.rebirthManager.expLevel + "\n" + LocalizeManager.FindUIText("rebirth_skill_desc") + "EXP+ 50%";
        }else if ( type == 2)
        {
            txt = LocalizeManager.FindUIText("rebirth_skill_money") + "\nLv " + GameManager.rebirthManager.moneyLevel + "\n" + LocalizeManager.FindUIText("rebirth_skill_desc") + "Money+ 50%";
        }
        rebirthDescription.text = txt;
    }

}
