/*
 * Unity asset holding a list of character names, each with an id and a male flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_CharacterName : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name;
		public bool isMale;
	}
}
