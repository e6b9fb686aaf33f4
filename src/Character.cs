/*
 * Defines the shared character model: BaseCharacter holds identity, base stats, a position, an
 * optional active skill, stacked status effect counts and a link to its scene object, and leaves
 * the Total stats and the player flag to subclasses. CharacterGenerator builds simple placeholder
 * players and enemies with random name suffixes and fixed stats.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseCharacter {
    
    public ActiveSkill activeSkill;
    /// <summary>
    /// Maps each status effect to how many times it has been applied; AddStatusEffect keeps every
    /// count at 1 or more.
    /// </summary>
    public Dictionary<Status.Effect, int> effect = new Dictionary<Status.Effect, int>();

    private GameObject characterGO;

    public abstract int TotalHP { get; }
    public abstract int TotalPower { get; }
    public abstract int TotalDefence { get; }
    public abstract double TotalGuard { get; }
    public abstract double TotalEvade { get; }
    public abstract int TotalMorale { get; }

    public abstract bool IsPlayer { get; }

    public int Id { get; set; }
    public string Name { get; set; }
	public string NameJp { get; set; }
	public string LocalizedName() {
		// Any language code other than jp falls back to the English name.
		return LocalizeManager.Language () == "jp" ? NameJp : Name;
	}

    public string Image { get; set; }
    public int Position { get; set; }

    public int CurrentHP { get; set; }
    public int BaseHP { get; set; }
    public int BasePower { get; set; }
    public int BaseDefence { get; set; }
    public double BaseGuard { get; set; }
    public double BaseEvade { get; set; }
    public int BaseMorale { get; set; }

    public Target.Range Range { get; set; }

    public void SetCharaterGO(GameObject go)
    {
        characterGO = go;
    }

    public GameObject GetCharacterGO()
    {
        return characterGO;
    }

    public void AddStatusEffect(Status.Effect e)
    {
        // NONE is ignored, so it never appears as a key.
        if (e == Status.Effect.NONE)
            return;

        // Applying the same effect again stacks, so applying it twice leaves its count at 2.
        if (effect.ContainsKey(e))
        {
            effect[e]++;
        }
        else
        {
            effect.Add(e, 1);
        }
    }

    public bool IsAlive()
    {
        // Zero or negative HP counts as dead.
        return CurrentHP > 0 ? true : false;
    }
    public static Sprite GetSprite(BaseCharacter character, string imageNamePrefix)
    {
        // Loads from a Resources path of the form prefix/Image, for example a/b for prefix a and
        // Image b; Unity returns null if no sprite is there.
        return Resources.Load<Sprite>(imageNamePrefix + "/" + character.Image);
    }
}

public class CharacterGenerator {

    const int defaultHitpoint = 8;
    const int defaultPower = 3;

    public static Player CreateRandomPlayer()
    {
        // Name and NameJp each get their own generated suffix, so the two suffixes may differ.
        return new Player() { Name = "PLAYER" + Toolbox.GenerateUniqueString(3), NameJp = "プレイヤー" + Toolbox.GenerateUniqueString(3), 
            BaseHP = defaultHitpoint, BasePower = defaultPower, Position = 0 };
    }

    public static BaseCharacter CreateRandomEnemy()
    {
        return new Enemy() { Name = "ENEMY" + Toolbox.GenerateUniqueString(3), NameJp = "エネミー" + Toolbox.GenerateUniqueString(3), BaseHP = 2, BasePower = 2, Experience = 2 };
    }
}
