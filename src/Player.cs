/*
 * Models a party member built from one Entity_Player.Param row. The constructor copies identity,
 * range, guard, evade and skills, then seeds base HP, power and defence from the row's modifiers.
 * Derived totals add the three equipment slots to the base value, then apply passive skills. For
 * HP, power and defence the skills act as a summed multiplier; for guard, evade, exp, money and
 * drop they are added flat. PlayerManager later overwrites the base stats from its level table, so
 * the constructor's values only hold until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player : BaseCharacter
{

    private Sprite imageSprite;

    public BaseEquip weapon, armor, accessory;
    public List<ActiveSkill> activeSkills;
    public List<PassiveSkill> passiveSkills;

    public Player() : base()
    {

    }

    public Player(Entity_Player.Param player)
    {
        Assign(player);
        // Seeds base stats before any level is applied; an hpModifier of 1.2 gives 120 HP.
        // PlayerManager.SetFirstLevel and LevelUp replace these values.
        BaseHP = (int)(100d * player.hpModifier);
        BasePower = (int)(50d * player.powerModifier);
        BaseDefence = (int)(30d * player.defenceModifier);
        BaseMorale = 50;
    }

    public int Level { get; set; }

    public bool IsHero { get; set; }

    public int AppearedLevel { get; set; }

    public int RequiredLevel { get; set; }

    public string RequireItem { get; set; }

    public string Description { get; set; }

    public string Job { get; set; }

    private void Assign(Entity_Player.Param player) {
        Id = player.id;
        Name = player.name;
        NameJp = player.name_jp;
        Image = player.image;
        Position = -1;
        IsHero = player.isHero;
        AppearedLevel = player.appearLevel;
        RequiredLevel = player.requireLevel;
        // The literal "none" in the data means no item is required and is stored as null.
        if (player.requireItem == "none")
        { 
            RequireItem = null;
        }
        else
        {
            RequireItem = player.requireItem;
        }
        Range = Target.RangeFromString(player.range);
        BaseGuard = player.guard;
        BaseEvade = player.evade;

        this.weapon = new BaseEquip();
        this.armor = new BaseEquip();
        this.accessory = new BaseEquip();

        // The generated skill has its level raised by one before the player uses it.
        this.activeSkill = GameManager.skillDatabase.GenerateActiveSkill(player.activeSkillId);
        this.activeSkill.Level++;

        // Only heroes get an activeSkills list; for other players it stays unassigned here.
        if (this.IsHero)
        {
            activeSkills = new List<ActiveSkill>();
            activeSkills.Add(activeSkill);
        }
        passiveSkills = new List<PassiveSkill>();
        foreach (int i in player.passiveSkillId)
        {
            // An id of 0 marks an empty passive slot and is skipped.
            if (i != 0)
            {
                passiveSkills.Add(GameManager.skillDatabase.GeneratePassiveSkill(i));
            }
        }

    }

    public override int TotalHP
    { 
        get {
            // Passive multipliers are summed, not compounded: base 100 plus 20 from equipment with
            // multipliers 0.1 and 0.2 gives (int)(120 * 1.3) = 156.
            double modifier = 1 + passiveSkills.Sum(s => s.HpMultiplier);
            int sum = BaseHP + weapon.TotalHP() + armor.TotalHP() + accessory.TotalHP();
            return (int)(sum * modifier);
        }
    }

    public override int TotalPower
    { 
        get {
            double modifier = 1 + passiveSkills.Sum(s => s.PowerMultiplier);
            int sum = BasePower + weapon.TotalPower() + armor.TotalPower() + accessory.TotalPower();
            return (int)(sum * modifier);
        }
    }

    public override int TotalDefence
    { 
        get {
            double modifier = 1 + passiveSkills.Sum(s => s.DefenceMultiplier);
            int sum = BaseDefence + weapon.TotalDefence() + armor.TotalDefence() + accessory.TotalDefence();
            return (int)(sum * modifier);
        } 
    }

    /// <summary>
    /// Guard is additive: passive skill values are added directly rather than scaling the sum.
    /// </summary>
    public override double TotalGuard { 
        get {
            return BaseGuard
            + EquipsList().Sum(e => e.TotalGuard())
            + passiveSkills.Sum(p => p.GuardMultiplier);
        }
    }

    public override double TotalEvade { 
        get {
            double final = BaseEvade
            + EquipsList().Sum(e => e.TotalEvade()) 
            + passiveSkills.Sum(p => p.EvadeMultiplier); 

            // Evade is capped at 0.7 however much equipment and skills add.
            if (final > 0.7) final = 0.7;
            return final;

        } 
    }

    public override int TotalMorale
    { 
        get { 
            return BaseMorale; 
        } 
    }

    public int TotalStrength()
    {
        // HP counts at two thirds weight: 150 HP, 60 power and 40 defence give 100 + 60 + 40 =
        // 200.
        return (int)(TotalHP / 1.5) + TotalPower + TotalDefence;
    }

    /// <summary>
    /// Returns only the bonus part; PlayerManager.TotalExpMod adds it to 1.0 across all starters.
    /// </summary>
    public double TotalExpModifier()
    {
        return EquipsList().Sum(equip => equip.TotalExpUprate())
        + passiveSkills.Sum(s => s.ExperienceMultiplier);
    }

    public double TotalMoneyModifier()
    {
        return EquipsList().Sum(e => e.TotalMoneyUprate())
        + passiveSkills.Sum(s => s.MoneyMultiplier);
    }

    public double TotalDropModifier()
    {
        return EquipsList().Sum(e => e.TotalDropUprate())
        + passiveSkills.Sum(s => s.DropRateMultiplier);
    }

    /// <summary>
    /// Builds a new three-element list on each call, so it reflects the current slot assignments.
    /// </summary>
    private List<BaseEquip> EquipsList()
    {
        return new List<BaseEquip>{ weapon, armor, accessory };
    }

    public override bool IsPlayer
    {
        get { return true; }
    }
}
