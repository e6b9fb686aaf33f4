/*
 * Unity asset of passive skill rows. Each row has localized names and descriptions, one multiplier
 * per stat or reward (hp, power, defence, guard, evade, money, experience and drop), and a
 * prerequisite id and level.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

public class Entity_PassiveSkill : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name;
		public string name_jp;
		public string image;
		public string description;
		public string description_jp;
		public double hpMultiplier;
		public double powerMultiplier;
		public double defenceMultiplier;
		public double guardMultiplier;
		public double evadeMultiplier;
		public double moneyMultiplier;
		public double experienceMultiplier;
		public double dropMultiplier;
		public int preconditionId;
		public int preconditionLevel;
	}
	
}
