/*
 * Unity asset of place rows. Each row holds a localized name, image and background, the zone and
 * local ids, an open requirement id, and arrays of enemy ids, boss ids and boss positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Entity_Place : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name_jp;
		public string name;
		public string image;
		public string background;
		public string description;
		public int zoneId;
		public int localId;
		public int openRequirementId;
		public int[] enemyid;
		public int[] bossId;
		public int[] bossPosition;
	}
}
