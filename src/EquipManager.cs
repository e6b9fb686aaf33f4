/*
 * Holds the equipment inventory, selling any item added past MaxNum, charging money to improve
 * items and moving items between players' weapon, armor and accessory slots. Ownership is kept
 * both as EquipPlayerId on the item, where 0 means unworn, and as the Player's slot field. Equip,
 * UnEquip and ResetEquipPlayerId change both together, and an emptied slot holds a new BaseEquip
 * rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipManager : MonoBehaviour
{
	public EquipManager()
	{
		equips = new List<BaseEquip>();
		MaxNum = 30;
	}

	public int MaxNum { get; set; }

	public List<BaseEquip> equips;

	public bool Add(BaseEquip e)
	{
		// A full list does not grow: the new item is sold straight away for its Price and false is
		// returned.
		if (equips.Count >= this.MaxNum)
		{
            //装備していなくて、最大以上の場合は、強制売却
			Sell(e);
			return false;
		}
		else
		{
			equips.Add(e);
			return true;
		}
	}

	public bool Improve(BaseEquip e)
	{
		// After paying, an item that is worn goes through ReEquip so its wearer's slot is rebuilt.
		if(GameManager.playerManager.Money >= ImproveExpense(e)) 
		{
			GameManager.playerManager.Money -= ImproveExpense(e);
			e.Improve++;

			if(e.EquipPlayerId != 0)
			{
				Player p = GameManager.playerManager.players.FirstOrDefault(player => player.Id == e.EquipPlayerId);
				if(p == null)
				{
					print("Unexpected");
				}
				else
				{
					ReEquip(p, e);
				}
			}

			return true;
		}
		else
		{
            CommonCtrl.instance.CreateNotification("No Money:" + ImproveExpense(e));
			return false;
		}
	}

	/// <summary>
	/// Cost is Price times a step factor times the next improvement. The factor is 10 below 3, 30
	/// below 5, 50 below 7 and 100 otherwise, so Price 100 costs 1000 at 0, 12000 at 3 and 80000 at
	/// 7.
	/// </summary>
	public int ImproveExpense(BaseEquip e)
	{
		if(e.Improve < 3)
		{
			return e.Price * 10 * (e.Improve + 1);
		}
		else if(e.Improve < 5)
		{
			return e.Price * 30 * (e.Improve + 1 );
		}
		else if(e.Improve < 7)
		{
			return e.Price * 50 * (e.Improve + 1);
		}
		else 
		{
			return e.Price * 100 * (e.Improve + 1);
		}
	}

    /// <summary>
    /// 装備する。同じものを装備すると、外される。
    /// </summary>
    public void Equip(Player p, BaseEquip e)
	{
		if(e.EquipPlayerId == p.Id)
		{
			//同じ装備を装着したい場合は、脱着
			UnEquip(p, e.kind);
			return;
		}

		//対象のequipが装着されていたら外す
		Player wearer = GameManager.playerManager.players.FirstOrDefault(player => player.Id == e.EquipPlayerId);
		if(wearer != null)
		{
			UnEquip(wearer, e.kind);
		}

		//対象のplayerが装着しているequipを外す
		BaseEquip alreadyEquip = equips.FindAll(equip => equip.EquipPlayerId == p.Id).FirstOrDefault(equip => equip.kind == e.kind);
		if(alreadyEquip != null)
		{
			UnEquip(p, alreadyEquip.kind);
		}

		AttachEquipToPlayer(p,e);
	}

	/// <summary>
	/// 装備の入れ替え
	/// </summary>
	/// <param name="p">Player p.</param>
	/// <param name="e">BaseEquip e.</param>
	public void ReEquip(Player p, BaseEquip e)
	{
		UnEquip(p,e.kind);
		Equip(p,e);
	}

	//装備したEquipのIDを保存する。
	private void AttachEquipToPlayer(Player p, BaseEquip e)
	{
		if(e.IsWeapon)
		{
			p.weapon = e;
		}
		else if(e.IsArmor)
		{
			p.armor = e;
		}
		else if(e.IsAccessory)
		{
			p.accessory = e;
		}
		else
		{
			print("Unexpected");
		}

		e.EquipPlayerId = p.Id;
	}

	/// <summary>
	/// The old item's owner id is cleared and the slot gets a new empty BaseEquip; Kind.Unknown
	/// only logs and returns false.
	/// </summary>
	public bool UnEquip(Player p, BaseEquip.Kind k)
	{
		bool returnBool = true;

		switch(k)
		{
			case BaseEquip.Kind.Weapon:
				ResetEquipPlayerId(p.weapon);
				p.weapon = new BaseEquip();
				break;
			case BaseEquip.Kind.Armor:
				ResetEquipPlayerId(p.armor);
				p.armor = new BaseEquip();
				break;
			case BaseEquip.Kind.Accessory:
				ResetEquipPlayerId(p.accessory);
				p.accessory = new BaseEquip();
				break;
			case BaseEquip.Kind.Unknown:
				print("Unexpected");
				returnBool = false;
				break;
		}

		return returnBool;
	}

	public bool UnEquip(Player p, BaseEquip e)
	{
		return UnEquip(p, e.kind);
	}

	public void Sell(BaseEquip e)
	{
		//装備中であれば、外す
		Player p = GameManager.playerManager.players.FirstOrDefault(player => player.Id == e.EquipPlayerId);
		if(p != null)
		{
			UnEquip(p, e);
		}

		GameManager.playerManager.Money += e.Price;
		equips.Remove(e);
	}

	private bool ResetEquipPlayerId(BaseEquip e)
	{
		if (e.EquipPlayerId == 0)
		{
			print("Unexpected");
			return false;
		}
		
		BaseEquip target = GameManager.equipManager.equips.Where(equip => equip.kind == e.kind).FirstOrDefault(equip => equip.EquipPlayerId == e.EquipPlayerId);
		if(target != null)
		{
			target.EquipPlayerId = 0;
		}
		else
		{
			print ("Unexpected");
			return false;
		}

		return true;
	}
}
