/*
 * Builds an enemy from a data table row: it copies the stats, fixes morale at 50, resolves the
 * range and an optional skill, and merges drop chances per item id. The Total stats return the
 * base values unchanged, and IsPlayer is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : BaseCharacter {

	public int Experience { get; set; }
	public int Money { get; set; }
    public double Size { get; set; }

    public Dictionary<int, double> DropItem;

    public Enemy(){}
    public Enemy(Entity_Enemy.Param enemy)
    {
        Name = enemy.name;
		NameJp = enemy.name_jp;
        Image = enemy.image;
        BaseHP = enemy.hitpoint;
        BasePower = enemy.power;
        BaseDefence = enemy.defenece;
        BaseGuard = enemy.guard;
        BaseEvade = enemy.evade;
        BaseMorale = 50;
        Experience = enemy.experience;
        Money = enemy.money;
        Range = Target.RangeFromString(enemy.range);
        Size = enemy.size;
        // A skill id of 0 means no skill, so activeSkill stays null.
        if(enemy.activeSkillId != 0)
        {
            activeSkill = GameManager.skillDatabase.GenerateActiveSkill(enemy.activeSkillId);
        }

        DropItem = new Dictionary<int, double>();
        int i = 0;
        // dropItemId and dropitemPercent are read in parallel by index, and a repeated item id
        // adds up its percents; for example, item 5 listed at 0.1 and at 0.2 gives 0.3.
        foreach(var d in enemy.dropItemId)
        {
            if(DropItem.ContainsKey(d))
            {
                DropItem[d] += enemy.dropitemPercent[i];
            }
            else
            {
                DropItem[d] = enemy.dropitemPercent[i];
            }
            i++;
        }
    }
    /// <summary>
    /// Runs the single-argument constructor first, then sets the position on the field.
    /// </summary>
    public Enemy(Entity_Enemy.Param enemy, int position) : this(enemy) { Position = position; }

    public override int TotalHP { get { return BaseHP; } }
    public override int TotalPower { get { return BasePower; } }
    public override int TotalDefence { get { return BaseDefence; } }
    public override double TotalGuard { get { return BaseGuard; } }
    public override double TotalEvade { get { return BaseEvade; } }
    public override int TotalMorale { get { return BaseMorale; } }

    public override bool IsPlayer { get { return false; } }
}
