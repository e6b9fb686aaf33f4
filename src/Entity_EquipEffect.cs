/*
 * Unity asset of equipment effects, each with a rarity and a min and max pair for every stat it
 * bounds: hp, power, defence, experience, money, evade, guard and item drop.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_EquipEffect : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name;
		public int rarity;
		public string image;
		public string description;
		public double hp_min;
		public double hp_max;
		public double power_min;
		public double power_max;
		public double defence_min;
		public double defence_max;
		public double experience_min;
		public double experience_max;
		public double money_min;
		public double money_max;
		public double evade_min;
		public double evade_max;
		public double guard_min;
		public double guard_max;
		public double itemdrop_min;
		public double itemdrop_max;
	}
}
