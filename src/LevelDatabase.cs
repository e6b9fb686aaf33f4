/*
 * Looks up rows of a level table by level number; the first match gives either the experience
 * needed or the whole row, and -1 or null is returned when no row matches.
 */
using UnityEngine;

public class Level {

    public int level;
}

public class LevelDatabase : MonoBehaviour
{
    [SerializeField]
    Entity_Level levelEntity;

    public int FindLevelUpExperience(int level)
    {
        foreach (var d in levelEntity.param)
        {
            if (d.level == level)
            {
                return d.experience;
            }
        }
        return -1;
    }

    public Entity_Level.Param FindLevelEntity(int level)
    {
        foreach (var d in levelEntity.param)
        {
            if (d.level == level)
            {
                return d;
            }
        }
        return null;
    }

}
