/*
 * Unity asset of playable character rows. Each row holds localized name, job and description, a
 * hero flag, level and item requirements, guard and evade, attack range and penetration, hp, power
 * and defence modifiers, one active skill id, an array of passive skill ids, and a money value.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_Player : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name;
		public string name_jp;
		public string image;
		public bool isHero;
		public int appearLevel;
		public int requireLevel;
		public string requireItem;
		public string job;
		public string job_jp;
		public double guard;
		public double evade;
		public string range;		// N/A, Near, Far
		public bool penetrate;		// True if his attack can penetrate near shield.
		public double hpModifier;
		public double powerModifier;
		public double defenceModifier;
		public int activeSkillId;
		public int[] passiveSkillId;
		public string description;
		public string description_jp;
		public int money;
	}
}
