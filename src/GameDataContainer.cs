/*
 * Collects save state into public fields so the whole object can be serialized as one unit. Before
 * saving, PlayerManager and EquipManager copy values from the live managers into these fields.
 * After loading, InitPlayerManager passes this container to the manager's Initialize so the
 * manager can restore its state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/*
 * Container class that wraps all game data that needs to be saved and holds them as a field.
 */
public class GameDataContainer
{
	public List<Player> players;
	public int totalExp;
	public int level;
	public long money;
	public int diamond;
	public int skillpoint;
	public List<BattleResult> battleResults;
	public int autoSell;

	// Equip data.
	public int maxEquipNum;
	public List<BaseEquip> equips;

	//　Time of save.
	public DateTime datetime;

	//　PlaceManager data.
	public int placeId;

	// Localization
	public string language;

	// Clear flag
	public List<int> cleardPlaceId;

	/** Trophy */
	public List<int> trophy;

	// Sound Manager
	public bool bgmOn   = true;
	public bool seOn    = true;

	/** App Rater **/
	public int rrp;
	public int el;
	public int ml;
	public int dl;

	public void PlayerManager(PlayerManager p)
	{
		players = p.players;
		totalExp = p.CurrentExp;
		level = p.Level;
		money = p.Money;
		skillpoint = p.SkillPoint;
		// A new list is built from the battle results, so battles added to the manager's list
		// afterward do not change this container.
		battleResults = new List<BattleResult>(p.battleResults);
	}

	public PlayerManager InitPlayerManager(PlayerManager p)
	{
		if(p == null)
			Debug.Log ("Unexpected error");

		p.Initialize (this);
		return p;
	}

	public void EquipManager(EquipManager e)
	{
		equips = e.equips;
		maxEquipNum = e.MaxNum;
	}
}
