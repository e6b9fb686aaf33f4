/*
 * Unity asset holding per-level rows for passive skills, each giving an uprate and a skillpoint
 * value.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_PassiveSkillLevel : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public int level;
		public double uprate;
		public int skillpoint;
	}
}
