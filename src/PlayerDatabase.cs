/*
 * Looks up player rows in a serialized Entity_Player table by linear search, building Player
 * objects or returning a row's stat modifiers for level scaling.
 */
using System.Collections.Generic;

using UnityEngine;

public class PlayerModifier
{
    public double hp, power, defence;

}

public class PlayerDatabase : MonoBehaviour
{

    [SerializeField]
    Entity_Player playerEntity;

    /// <summary>
    /// The first row with a matching id wins; null is returned when no row matches.
    /// </summary>
    public Player Generate(int id)
    {
        foreach (Entity_Player.Param param in playerEntity.param)
        {
            if (param.id == id)
            {
                return new Player(param);
            }
        }
        return null;
    }

    public Player GenerateWithPosition(int id, int position)
    {
        foreach (Entity_Player.Param param in playerEntity.param)
        {
            if (param.id == id)
            {
                return new Player(param) { Position = position };
            }
        }
        return null;
    }

    /// <summary>
    /// Every non-hero row becomes a new Player mapped to that row's money value.
    /// </summary>
    public Dictionary<Player, int> GetMercenaries()
    {
        var d = new Dictionary<Player, int>();
        foreach (Entity_Player.Param param in playerEntity.param)
        {
            if (!param.isHero)
            {
                Player player = new Player(param);
                d[player] = param.money;
            }
        }
        return d;
    }

    /// <summary>
    /// Returns null when the id is absent; PlayerManager.LevelUp and SetFirstLevel read the fields
    /// of the result directly.
    /// </summary>
    public PlayerModifier GetModifier(int id)
    {
        var p = new PlayerModifier();
        foreach (Entity_Player.Param param in playerEntity.param)
        {
            if (param.id == id)
            {
                p.hp = param.hpModifier;
                p.power = param.powerModifier;
                p.defence = param.defenceModifier;
                return p;
            }
        }
        return null;
    }
}
