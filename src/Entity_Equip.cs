/*
 * Unity asset of equipment rows, each with localized names, an image, a kind, flat hp, power and
 * defence values, a description and a price.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_Equip : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name;
		public string name_jp;
		public string image;
		public string kind; // 0:weapon, 1:shield, 2:cloth
		public int hp;
		public int power;
		public int defence;
		public string description;
		public int price;
	}
}
