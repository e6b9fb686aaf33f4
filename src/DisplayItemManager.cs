/*
 * Drives the equipment list screen. It rebuilds one toggle per equipment item, optionally filtered
 * by kind, and shows the selected item's stats and effects. It runs equip, sell and improve
 * actions on whichever toggles are switched on. Selection is never stored: each action scans the
 * objects tagged ItemToggle and reads the equip from their ItemToggleScript. The last chosen
 * filter is kept, so the list can be redrawn the same way after a sale or an improvement.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DisplayItemManager : MonoBehaviour
{
    public GameObject itemTogglePrefab;
    public GameObject itemListParent;
    public ToggleGroup toggleGroup;

    public GameObject effectTogglePrefab;
    public GameObject effectToggleParent;

    public Text title;
    public Text hp;
    public Text atk;
    public Text def;
    public Text rarity;
    public Text effectDescription;

    public Text displayItemNum;

    public GameObject popupImprovePanel;
    public Text improveName;
    public Text improveExpense;

    public GameObject popupSellPanel;
    public Text sellNum;
    public Text sellExpense;

    public Toggle multiSelectModeToggle;
    /// <summary>
    /// Flipped by ToggleMultiSelectMode, which detaches the item toggles from toggleGroup while it
    /// is true.
    /// </summary>
    private bool multiSelectMode = false;

    private enum DisplayItemKind
    {
        ALL,
        WEAPON,
        ARMOR,
        ACCESSORY,
    }
    /// <summary>
    /// Filter remembered for DisplayItemsFromCurrentItemKind. It is set by DisplayItems() and by
    /// the DisplayWeapon, DisplayArmor and DisplayAccessory handlers.
    /// </summary>
    private DisplayItemKind currentDisplayItemKind;

    public GameObject ItemToggle;

    // Use this for initialization
    private void Start()
    {
        this.currentDisplayItemKind = DisplayItemKind.ALL;
    }

    public void DisplayItems()
    {
        this.CreateItemToggle(null);
        this.currentDisplayItemKind = DisplayItemKind.ALL;
    }

    /// <summary>
    /// Leaves currentDisplayItemKind unchanged. This lets DisplayItemsFromCurrentItemKind redraw
    /// through it without changing the remembered filter.
    /// </summary>
    public void DisplayItems(BaseEquip.Kind kind)
    {
        this.CreateItemToggle(kind);
    }

    /// <summary>
    /// Called after selling and improving so the list keeps the filter the user picked. ALL, and
    /// any value not listed, shows every item.
    /// </summary>
    public void DisplayItemsFromCurrentItemKind()
    {
        switch (this.currentDisplayItemKind)
        {
            case DisplayItemKind.WEAPON:
                this.DisplayItems(BaseEquip.Kind.Weapon);
                break;
            case DisplayItemKind.ARMOR:
                this.DisplayItems(BaseEquip.Kind.Armor);
                break;
            case DisplayItemKind.ACCESSORY:
                this.DisplayItems(BaseEquip.Kind.Accessory);
                break;
            default:
                this.DisplayItems();
                break;
        }
    }

    public void DisplayWeapon()
    {
        this.CreateItemToggle(BaseEquip.Kind.Weapon);
        this.currentDisplayItemKind = DisplayItemKind.WEAPON;
    }

    public void DisplayArmor()
    {
        this.CreateItemToggle(BaseEquip.Kind.Armor);
        this.currentDisplayItemKind = DisplayItemKind.ARMOR;
    }

    public void DisplayAccessory()
    {
        this.CreateItemToggle(BaseEquip.Kind.Accessory);
        this.currentDisplayItemKind = DisplayItemKind.ACCESSORY;
    }

    private void CreateItemToggle(BaseEquip.Kind? kind)
    {
        // The mode toggle is switched off before rebuilding, because every new toggle created
        // below joins toggleGroup.
        this.RestoreMultiSelectMode();

        // Old toggles are found by tag and destroyed before new ones are created under
        // itemListParent.
        var itemToggleObjeccts = GameObject.FindGameObjectsWithTag("ItemToggle");
        foreach (var itemToggleObj in itemToggleObjeccts)
        {
            Destroy(itemToggleObj);
        }

        // A null kind lists every item. Otherwise only items of that kind are listed.
        var equips = kind == null ?
            GameManager.equipManager.equips :
            GameManager.equipManager.equips.Where(equip => equip.kind == kind && kind != null);

        // Only the first created toggle is switched on. With an empty list nothing is on, and the
        // count shows 0.
        bool initialized = true;
        var have = 0;
        foreach (var equip in equips)
        {
            GameObject newToggle = Instantiate(this.itemTogglePrefab);
            newToggle.transform.SetParent(this.itemListParent.transform, false);
            Toggle toggle = newToggle.GetComponent<Toggle>();
            newToggle.GetComponent<Toggle>().group = this.toggleGroup;

            var toggleScript = newToggle.GetComponent<ItemToggleScript>();

            // An item whose EquipPlayerId matches no player gets no equipped-player icon.
            var player = GameManager.playerManager.players.FirstOrDefault(p => p.Id == equip.EquipPlayerId);
            if (player != null)
            {
                toggleScript.equippedPlayer.gameObject.SetActive(true);
                toggleScript.equippedPlayer.sprite = BaseCharacter.GetSprite(player, "Players");
            }

            toggleScript.Initialize(equip, this);

            // ItemListが表示された時に、先頭の1つ目をOnにする（Item情報を表示せるため）
            if (initialized)
            {
                toggle.isOn = true;
                initialized = false;
            }
            have++;
        }

        this.DisplayItemNum(have);
    }

    private void DisplayItemNum(int have)
    {
        if (this.displayItemNum != null)
        {
            // Shows the filtered count over equipManager.MaxNum, for example 12/50. The count is
            // the filtered number, not the number of all items.
            displayItemNum.text = have + "/" + GameManager.equipManager.MaxNum;
        }
    }

    // On Watched Item Change
    public void ShowItemInfo(BaseEquip e)
    {
        // Clears the shared effect text first, because the effect toggles rebuilt below receive
        // this same Text.
        this.effectDescription.text = string.Empty;
        this.hp.text = e.TotalHP().ToString();
        this.atk.text = e.TotalPower().ToString();
        this.def.text = e.TotalDefence().ToString();
        this.rarity.text = Toolbox.EquipRareType(e.Rarity);
        this.title.text = Toolbox.EquipNameWithColor(e, true);

        // Effect toggles from the previous item are destroyed by tag. Then one toggle per effect
        // is created and joined to the ToggleGroup on effectToggleParent.
        var effectObjeccts = GameObject.FindGameObjectsWithTag("EquipEffectToggle");
        foreach (var effObj in effectObjeccts)
        {
            Destroy(effObj);
        }

        foreach (var eff in e.effects)
        {
            GameObject effToggle = Instantiate(this.effectTogglePrefab);
            effToggle.transform.SetParent(this.effectToggleParent.transform, false);
            effToggle.GetComponent<Toggle>().group = this.effectToggleParent.GetComponent<ToggleGroup>();

            var toggle = effToggle.GetComponent<EquipEffectToggle>();
            toggle.Initialize(this.effectDescription, eff);
        }
    }

    // Called from OnClick Event
    public void Equip()
    {
        // Uses the last switched-on character toggle found; if none is on, nothing is equipped.
        PlayerButton characterButton = null;
        foreach (var obj in GameObject.FindGameObjectsWithTag("CharacterToggle"))
        {
            if(obj.GetComponent<Toggle>().isOn)
            {
                characterButton = obj.GetComponent<PlayerButton>();
            }
        }

        if (characterButton == null)
        {
            print("Unexpected");
            return;
        }

        // Equips the first switched-on item toggle found. In multi-select mode, any other toggles
        // that are on are ignored.
        foreach (var obj in GameObject.FindGameObjectsWithTag("ItemToggle"))
        {
            if(obj.GetComponent<Toggle>().isOn)
            {
                BaseEquip e = obj.GetComponent<ItemToggleScript>().equip;
                GameManager.equipManager.Equip(characterButton.player, e);
                return;
            }
        }

        print("Unexpected");
    }

    public void ToggleMultiSelectMode()
    {
        SoundManager.instance.TapButton();

        // Turning the mode on removes the group so several toggles can be on at once. Turning it
        // off restores toggleGroup. Every toggle is switched off either way, so no selection
        // carries over.
        this.multiSelectMode = !this.multiSelectMode;
        ToggleGroup group = this.multiSelectMode ? null : this.toggleGroup;

        var itemToggleObjeccts = GameObject.FindGameObjectsWithTag("ItemToggle");
        foreach (var itemToggleObj in itemToggleObjeccts)
        {
            itemToggleObj.GetComponent<Toggle>().group = group;
            itemToggleObj.GetComponent<Toggle>().isOn = false;
        }
    }

    private void RestoreMultiSelectMode()
    {
        if (this.multiSelectModeToggle != null)
        {
            this.multiSelectModeToggle.isOn = false;
        }
    }

    /// <summary>
    /// Shows how many items are selected and the sum of their Price. With nothing selected, both
    /// read 0.
    /// </summary>
    public void PopupSellPanel()
    {
        SoundManager.instance.TapButton();
        List<BaseEquip> equips = this.FindToggleOnEquips();
        if (equips == null)
        {
            print("Unexpected");
        }

        this.sellNum.text = equips.Count.ToString();
        this.sellExpense.text = equips.Sum(equip => equip.Price).ToString();

        // Adds a second line saying equipped items are included when any selected item has a
        // nonzero EquipPlayerId.
        if(equips.Any(equip => equip.EquipPlayerId != 0))
        {
            this.sellExpense.text += "\n装備済みアイテム含む";
        }

        this.popupSellPanel.SetActive(true);
    }

    public void Sell()
    {
        SoundManager.instance.TapButton();
        List<BaseEquip> equips = this.FindToggleOnEquips();

        // Each selected item is sold in turn. Then FIRST_EQUIP_SELL is passed to the trophy
        // manager, stats are recalculated and the list is redrawn so the sold items leave the
        // view.
        foreach (var e in equips)
        {
            GameManager.equipManager.Sell(e);
        }
        GameManager.trophyManager.Clear(TrophyData.FIRST_EQUIP_SELL);
        BattleCtrl.instance.InitStats();
        this.DisplayItemsFromCurrentItemKind();
    }

    public void PopupImprovePanel()
    {
        SoundManager.instance.TapButton();
        // Does nothing when no item toggle is on.
        BaseEquip e = this.FindToggleOnEquip();
        if (e == null)
        {
            return;
        }
        this.improveName.text = e.LocalizedName();
        this.improveExpense.text = GameManager.equipManager.ImproveExpense(e).ToString();

        this.popupImprovePanel.SetActive(true);
    }

    public void Improve()
    {
        SoundManager.instance.TapButton();
        BaseEquip e = this.FindToggleOnEquip();
        // Acts on the first switched-on toggle. Stats and the list are then refreshed in the same
        // way as after selling.
        GameManager.equipManager.Improve(e);
        GameManager.trophyManager.Clear(TrophyData.FIRST_EQUIP_IMPROVE);
        BattleCtrl.instance.InitStats();
        this.DisplayItemsFromCurrentItemKind();
    }

    // Called By Improve Button
    private BaseEquip FindToggleOnEquip()
    {
        foreach (var obj in GameObject.FindGameObjectsWithTag("ItemToggle"))
        {
            if (obj.GetComponent<Toggle>().isOn)
            {
                return obj.GetComponent<ItemToggleScript>().equip;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns an empty list, not null, when no toggle is on.
    /// </summary>
    private List<BaseEquip> FindToggleOnEquips()
    {
        List<BaseEquip> result = new List<BaseEquip>();
        foreach (var obj in GameObject.FindGameObjectsWithTag("ItemToggle"))
        {
            if (obj.GetComponent<Toggle>().isOn)
            {
                result.Add(obj.GetComponent<ItemToggleScript>().equip);
            }
        }

        return result;
    }
}
