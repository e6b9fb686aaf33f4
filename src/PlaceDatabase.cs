/*
 * Answers place, enemy, boss and zone queries with linear scans over three serialized tables.
 * Enemy ids from a place row are resolved to enemy rows and turned into new Enemy objects, so each
 * call yields fresh instances. Zones are found through the places that a set of ids unlocks,
 * deduplicated by zone id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaceDatabase : MonoBehaviour {

    [SerializeField]
    Entity_Enemy enemyEntity;

    [SerializeField]
	Entity_Place placeEntity;

    [SerializeField]
    Entity_Zone zoneEntity;

    public PlaceDatabase() { }

    /// <summary>
    /// Returns the first row with that id, or null when no enemy has it.
    /// </summary>
    private Entity_Enemy.Param FindEnemyParam(int enemyId)
    {
        foreach(var p in enemyEntity.param)
        {
            if(p.id == enemyId)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no place has the id; otherwise enemies follow the order and repeats of the
    /// row's enemyid list.
    /// </summary>
    public List<Enemy> GenerateEnemyFromPlace(int placeId)
    {
        foreach (var k in placeEntity.param)
        {
            if (k.id == placeId)
            {
                List<Enemy> enemies = new List<Enemy>();
                foreach(var i in k.enemyid)
                {
                    enemies.Add(new Enemy(FindEnemyParam(i)));
                }
                return enemies;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks spawnNum enemies, each chosen uniformly from the first enemyVariety ids of the place,
    /// because integer Random.Range excludes its upper bound; for example, a variety of 2 only
    /// picks index 0 or 1.
    /// </summary>
    public List<BaseCharacter> GenerateRandomEnemies(int placeId, int spawnNum, int enemyVariety)
    {
        var EnemyIds = SearchEnemyIds(placeId);
        if (EnemyIds == null)
        {
            print("Error");
            // For an unknown place it logs and returns null rather than an empty list.
            return null;
        }
        List<BaseCharacter> enemies = new List<BaseCharacter>();

        for (int i = 0; i < spawnNum; i++)
        {
            enemies.Add(new Enemy(FindEnemyParam(EnemyIds[Random.Range(0, enemyVariety)])));
        }
        return enemies;
    }

    /// <summary>
    /// Creates one enemy per id in the place's list, duplicates included.
    /// </summary>
    public List<BaseCharacter> SearchEnemies(int placeId)
    {
        List<BaseCharacter> enemies = new List<BaseCharacter>();
        List<int> enemyIds = SearchEnemyIds(placeId);
        foreach(int id in enemyIds)
        {
            enemies.Add(new Enemy(FindEnemyParam(id)));
        }
        return enemies;
    }

    /// <summary>
    /// Each boss is placed at the position paired with it in the place row.
    /// </summary>
    public List<BaseCharacter> GenerateBoss(int placeId)
    {
        List<BaseCharacter> boss = new List<BaseCharacter>();

        var dict = SearchBossIdsAndPositions(placeId);
        if(dict == null)
        {
            print("Error");
            return null;
        }
        foreach(var b in dict)
        {
            boss.Add(new Enemy(FindEnemyParam(b.Value), b.Key));
        }
        return boss;
    }

    private List<int> SearchEnemyIds(int placeId)
    {
        foreach (var place in placeEntity.param)
        {
            if (place.id == placeId)
            {
                List<int> enemyIds = new List<int>();
                foreach(int enemyId in place.enemyid)
                {
                    enemyIds.Add(enemyId);
                }
                return enemyIds;
            }
        }
        return null;
    }

    private Dictionary<int, int> SearchBossIdsAndPositions(int placeId)
    {
        foreach (var place in placeEntity.param)
        {
            if (place.id == placeId)
            {
                Dictionary<int, int> boss = new Dictionary<int, int>();
                int i = 0;
                // bossId and bossPosition are read in parallel by index; since the position is the
                // key, two bosses with the same position keep only the later one.
                foreach(int bossId in place.bossId)
                {
                    boss[place.bossPosition[i]] = bossId;
                    i++;
                }
                return boss;
            }
        }
        return null;
    }

    public List<Place> FindPlaces(HashSet<int> placeIds)
    {
        List<Place> places = new List<Place>();
        
        foreach(int id in placeIds)
        {
            // Ids are matched against openRequirementId, not the place id, so this finds the
            // places that a set of ids unlocks, taking only the first place per requirement id.
            Place p = FindPlaceByOpenRequimentId(id);
            if (p != null)
            {
                places.Add(p);
            }
        }

        return places;
    }

    private Place FindPlaceByOpenRequimentId(int placeId)
    {
        foreach(var place in placeEntity.param)
        {
            if (place.openRequirementId == placeId)
            {
                return new Place(place);
            }
        }
        return null;
    }

    public Place FindPlace(int placeId)
    {
        foreach(var place in placeEntity.param)
        {
            if (place.id == placeId)
            {
                return new Place(place);
            }
        }
        return null;
    }

    public List<Zone> FindZones(HashSet<int> placeIds)
    {
        // The hash set collapses places that share a zone, so each zone is looked up only once.
        HashSet<int> zoneIdsHash = new HashSet<int>();
        foreach(Place place in FindPlaces(placeIds))
        {
            zoneIdsHash.Add(place.ZoneId);
        }

        List<Zone> zones = new List<Zone>();
        foreach(int zoneId in zoneIdsHash)
        {
            zones.Add(FindZone(zoneId));
        }

        return zones;
    }

    private Zone FindZone(int id)
    {
        foreach(var zone in zoneEntity.param)
        {
            if (zone.zoneId == id)
            {
                return new Zone(zone);
            }
        }
        return null;
    }

    public int CountPlaceNum()
    {
        // Counts all rows in the place table.
        return placeEntity.param.Count;
    }

}
