/*
 * Unity asset holding a list of active skill rows; each Param carries localized names and
 * descriptions, range, status, a damage multiplier and a prerequisite id and level.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

public class Entity_ActiveSkill : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param 
	{
		public int id;
		public string name;
		public string name_jp;
		public string image;
		public string range;
		public string status;
		public double damageMultiplier;
		public string description;
		public string description_jp;
		public int preconditionId;
		public int preconditionLevel;
	}
}
