/*
 * Unity asset of level rows, each pairing a level with an experience value and base hp, power and
 * defence.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_Level : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public int level;
		public int experience;
		public int hp;
		public int power;
		public int defence;
	}
}
