using UnityEngine;
using System.Linq;

public class EquipEffectDatabase : MonoBehaviour {
    [SerializeField]
    private Entity_EquipEffect effectEntity;

	public EquipEffect GenerateRandomEffect()
	{
        // Rarity is rolled once, then the effect is picked among the rows of that rarity.
        var rarity = ProbabilityCalculator.DecideRarityForEquipEffect();
        var effects = this.effectEntity.param.Where(effect => effect.rarity == rarity).ToList();

        if(!effects.Any())
        {
            print ("Unexpected: unknown effect");
            return null;
        }

        // Integer Range excludes the upper bound, so the index is always valid for the list.
        int randomIndex = UnityEngine.Random.Range(0, effects.Count());
        return new EquipEffect(effects.ElementAt(randomIndex));
    }
}
