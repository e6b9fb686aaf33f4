/*
 * Holds one randomly rolled equipment effect. Each modifier is drawn between its row's minimum and
 * maximum and rounded to two decimals. The label comes from the first positive modifier, and
 * BaseEquip sums these modifiers across an item's effects.
 */
using System;
using UnityEngine;

public class EquipEffect
{
    /// <summary>
    /// Shared by every instance, so successive effects draw from one sequence.
    /// </summary>
    private static readonly System.Random random = new System.Random();

    public EquipEffect()
    {
    }

    public EquipEffect(Entity_EquipEffect.Param e)
    {
        this.Name = e.name;
        // 0.1-0.2 のように範囲指定し、ランダムにする(パラメータごとにランダムに値を変えたかったため）
        // 非ランダムな場合は、0.1-0.1で指定
        this.HPModifier = GetRandom(e.hp_min, e.hp_max);
        this.PowerModifier = GetRandom(e.power_min, e.power_max);
        this.DefenceModifier = GetRandom(e.defence_min, e.defence_max);
        this.MoneyModifier = GetRandom(e.money_min, e.money_max);
        this.ExpModifier = GetRandom(e.experience_min, e.experience_max);
        this.ItemDropModifier = GetRandom(e.itemdrop_min, e.itemdrop_max);
        this.GuardModifier = GetRandom(e.guard_min, e.guard_max);
        this.EvadeModifier = GetRandom(e.evade_min, e.evade_max);
        // Labels the effect with its first positive modifier, for example "[name] 50%" when that
        // modifier is 0.5.
        this.Description = "[" + e.name + "] " + this.FindMainPercent();
        this.Image = e.image;
    }

    // Inspectorを汚さないために、_をつけない & Exposeしない。
    public string Name { get; set; }

    public double HPModifier { get; set; }
    public double PowerModifier { get; set; }
    public double DefenceModifier { get; set; }
    public double MoneyModifier { get; set; }
    public double ExpModifier { get; set; }
    public double ItemDropModifier { get; set; }
    public double GuardModifier { get; set; }
    public double EvadeModifier { get; set; }
    public string Description { get; set; }
    public string Image { get; set; }

    public string DisplayPercent { get; set; }

    private string FindMainPercent()
    {
        // Checked in this order, which differs from the declaration order. The first positive
        // value wins; if none is positive, the label is 0%.
        var list = new System.Collections.Generic.List<double>() {
            this.HPModifier, this.DefenceModifier, this.PowerModifier,
            this.MoneyModifier, this.ExpModifier, this.ItemDropModifier, this.EvadeModifier, this.GuardModifier
        };

        foreach (var item in list)
        {
            if (0 < item)
            {
                return (int)(item * 100) + "%";
            }
        }

        Debug.Log("Unexpected: percent");
        return "0%";
    }

    // 指定した最小値と最大値の範囲から、double型の乱数を求める。
    public double GetRandom(double minimum, double maximum)
    {
        // NextDouble lies in [0, 1), so before rounding the result runs from minimum up to, but
        // not including, maximum. Equal bounds return that bound.
        var dbl = (random.NextDouble() * (maximum - minimum)) + minimum;
        return System.Math.Round(dbl, 2); // 小数点第三位で四捨五入
    }

    public Sprite Sprite()
    {
        var sprites = Resources.LoadAll<Sprite>("Equip/skill");
        // Searches Equip/skill by Image and returns null if no sprite matches.
        return Array.Find<Sprite>(sprites, (Sprite sprite) => { return sprite.name.Equals(Image); });
    }
}
