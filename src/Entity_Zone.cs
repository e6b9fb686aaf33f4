/*
 * Unity asset of zone rows with localized names, an image, a description, a zone id and a
 * difficulty value.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_Zone : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name_jp;
		public string name;
		public string image;
		public string description;
		public int zoneId;
		public int difficult;
	}
}
