/*
 * Builds a new BaseEquip from the first serialized row whose id matches, and returns null when
 * none matches.
 */
using UnityEngine;

//装備品情報を読み込んでおき、指定されたIDのものを生成する
public class EquipDatabase : MonoBehaviour
{
    [SerializeField]
    private Entity_Equip equipEntity;

    public BaseEquip Generate(int id)
    {
        foreach (var e in this.equipEntity.param)
        {
            if (e.id == id)
            {
                return new BaseEquip(e);
            }
        }

        return null;
    }
}
