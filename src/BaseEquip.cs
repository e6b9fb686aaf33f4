/*
 * Represents one piece of equipment built from a data-sheet row. The constructor rolls each base
 * stat within plus or minus 20%, and AddMagicEffect attaches random effects according to rarity.
 * The totals combine each base stat, scaled by the improvement level, with the kind's main stat
 * multiplied by the summed effect modifiers. LocalizedName, GetSprite and the kind flags feed
 * display code, and EquipPlayerId ties the item to a player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseEquip
{
    /// <summary>
    /// Placeholder with zero stats. kind keeps its default value, Weapon, and effects is empty.
    /// </summary>
    public BaseEquip()
    {
        this.Name = "None";
        this.NameJp = "無し";
        this.HP = 0;
        this.Power = 0;
        this.Defence = 0;
        this.ID = 0;
        this.Improve = 0;
    }

    /// <summary>
    /// Copies the row and rolls HP, Power and Defence separately, so two items made from the same
    /// row usually differ. Rarity starts at 0 until AddMagicEffect raises it.
    /// </summary>
    public BaseEquip(Entity_Equip.Param equip)
    {
        this.Name = equip.name;
        this.NameJp = equip.name_jp;
        this.Image = equip.image;
        this.kind = DecideKind(equip.kind);
        this.HP = this.AttributeChanger(equip.hp);
        this.Power = this.AttributeChanger(equip.power);
        this.Defence = this.AttributeChanger(equip.defence);
        this.Description = equip.description;
        this.Rarity = 0;
        this.Improve = 0;
        this.ID = equip.id;
        this.Price = equip.price;
    }

    // Inspectorを汚さないために、_をつけない & Exposeしない。
    public int ID { get; set; }
    public string Name { get; set; }
    public string NameJp { get; set; }
    public string Image { get; set; }   // 外見の画像
    /// <summary>
    /// The base stats are write-only from outside. Readers use TotalHP, TotalPower and
    /// TotalDefence, which apply the improvement level and the effects.
    /// </summary>
    public int HP { private get; set; }
    public int Power { private get; set; }
    public int Defence { private get; set; }
    public string Description { get; set; }
    public int Improve { get; set; }
    public int Price { get; set; }
    public int Rarity { get; set; }
    /// <summary>
    /// Matched against player Id when the item list is drawn. The sell popup treats any nonzero
    /// value as equipped.
    /// </summary>
    public int EquipPlayerId { get; set; }

    // どの部位の装備品か
    public enum Kind
    {
        Weapon, Armor, Accessory, Unknown,
    }
    public Kind kind;

    public List<EquipEffect> effects = new List<EquipEffect>();

    /// <summary>
    /// Scales by a factor between 0.8 and 1.2, then truncates. For example, 100 can become anything
    /// from 80 to 120, and 3 rolled at 1.1 stays 3 because 3.3 truncates.
    /// </summary>
    private int AttributeChanger(int value)
    {
        // この装備品の属性値は装備ごとにランダム性を決める
        return (int)(value * (1f + UnityEngine.Random.Range(-0.2f, 0.2f)));
    }

    /// <summary>
    /// Appends the improvement level, so an item with Improve 2 reads as its name plus "+2". The
    /// Japanese name is used only when the language code is "jp".
    /// </summary>
    public string LocalizedName()
    {
        string improved = string.Empty;
        if (this.Improve != 0)
        {
            improved = "+" + this.Improve;
        }

        string s = LocalizeManager.Language() == "jp" ? this.NameJp : this.Name;
        return s + improved;
    }

    /// <summary>
    /// Picks the stat that effect modifiers are multiplied by: Power for weapons, Defence for
    /// armor, HP for accessories, and 0 for Unknown.
    /// </summary>
    public int MainAttribute()
    {
        switch (this.kind)
        {
            case Kind.Weapon:
                return this.Power;
            case Kind.Armor:
                return this.Defence;
            case Kind.Accessory:// others
                return this.HP;
            default:
                Debug.Log("Unexpected");
                return 0;
        }
    }

    /// <summary>
    /// Each improvement level adds 10%, so Improve 3 gives 1.3.
    /// </summary>
    private double ConvertImproveToValue()
    {
        if (this.Improve == 0)
        {
            return 1.0;
        }
        else
        {
            return 1.0 + this.Improve * 0.1;
        }
    }

    public int TotalHP()
    {
        // Example: armor with Defence 50, Improve 2 and effects whose HP modifiers sum to 0.2
        // gives HP*1.2 + 50*0.2. The effect part uses the unimproved main stat, and the sum is
        // truncated.
        return (int)(this.HP * this.ConvertImproveToValue() + this.MainAttribute() * this.effects.Sum(e => e.HPModifier));
    }

    public int TotalPower()
    {
        return (int)(this.Power * this.ConvertImproveToValue() + this.MainAttribute() * this.effects.Sum(e => e.PowerModifier));
    }

    public int TotalDefence()
    {
        return (int)(this.Defence * this.ConvertImproveToValue() + this.MainAttribute() * this.effects.Sum(e => e.DefenceModifier));
    }

    /// <summary>
    /// These rates are plain sums of the effect modifiers with no base value, so they are 0 when
    /// the item has no effects.
    /// </summary>
    public double TotalExpUprate()
    {
        return this.effects.Sum(e => e.ExpModifier);
    }

    public double TotalMoneyUprate()
    {
        return this.effects.Sum(e => e.MoneyModifier);
    }

    public double TotalDropUprate()
    {
        return this.effects.Sum(e => e.ItemDropModifier);
    }

    public double TotalGuard()
    {
        return this.effects.Sum(e => e.GuardModifier);
    }

    public double TotalEvade()
    {
        return this.effects.Sum(e => e.EvadeModifier);
    }

    /// <summary>
    /// The comparison is case-sensitive. Any unmatched string, such as "Weapon", maps to Unknown
    /// and is logged.
    /// </summary>
    public static Kind DecideKind(string s)
    {
        var kind = Kind.Weapon;
        if (s == "weapon")
        {
            kind = Kind.Weapon;
        }
        else if (s == "armor")
        {
            kind = Kind.Armor;
        }
        else if (s == "accessory")
        {
            kind = Kind.Accessory;
        }
        else
        {
            Debug.Log("Unexpected Error");
            kind = Kind.Unknown;
        }

        return kind;
    }

    public bool IsWeapon
    {
        get
        {
            return this.kind == Kind.Weapon;
        }
    }

    public bool IsArmor
    {
        get
        {
            return this.kind == Kind.Armor;
        }
    }

    public bool IsAccessory
    {
        get
        {
            return this.kind == Kind.Accessory;
        }
    }

    public static Sprite GetSprite(BaseEquip e)
    {
        // Sprites are grouped in a folder named after the kind, such as Equip/Armor. Returns null
        // when no sprite's name equals Image.
        var sprites = Resources.LoadAll<Sprite>("Equip/" + e.kind);
        return Array.Find<Sprite>(sprites, (Sprite sprite) => { return sprite.name.Equals(e.Image); });
    }

    // エフェクトの数を増やす。
    public void AddMagicEffect(int rarity)
    {
        // Rarity 1, 2 and 3 request 1, 3 and 5 effects. Rarity 0 leaves Rarity unchanged and adds
        // nothing. Repeated calls add to the effects already present.
        switch (rarity)
        {
            case 0: // とりあえず通常は0
                break;
            case 1:
                this.Rarity = 1;
                this.AddEffects(1);
                break;
            case 2:
                this.Rarity = 2;
                this.AddEffects(3);
                break;
            case 3:
                this.Rarity = 3;
                this.AddEffects(5);
                break;
            default:
                Debug.Log("Unexpected: magic effect");
                break;
        }
    }

    /// <summary>
    /// The effect database may return null, and then fewer than num effects are added.
    /// </summary>
    private void AddEffects(int num)
    {
        for (int i = 0; i < num; i++)
        {
            var gen = GameManager.instance.effectDatabase.GenerateRandomEffect();
            if (gen != null)
            {
                this.effects.Add(gen);
            }
        }
    }
}
