/*
 * Unity asset holding enemy definitions. Each serializable Param row carries localized names,
 * stats, experience and money rewards, guard and evade rates, attack range, a penetration flag, an
 * active skill id, arrays of drop item ids and drop percentages, and a size. The stats are stored
 * as plain numbers and are not computed in this code.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;

public class Entity_Enemy : ScriptableObject
{
	public List<Param> param = new List<Param>();
	
	[Serializable]
	public class Param 
	{
		public int id;
		public string name;
		public string name_jp;
		public string image;
		public int experience;	// Hxp+M
		public int money;	// HxSegxpxM
		public int hitpoint;	// 2xlog2(5x(L+1)+L).
		public int power;		// Pxlog2(5x(L+1))x2+1
		public int defenece;	// Bxlog2(3x(L+1)). (L:Level) B:default defence value
		public double guard;	// 16% only when SwordGuard/ ShildGuard
		public double evade;	// 16% only when DodageUp
		public string range;	// N/A, NEAR, FAR or NEAR2
		public bool penetrate;	// True if he can penetrate near shield
		public int activeSkillId;	// ActiveSKillId. Range and range should be synchronized.
		public int[] dropItemId;
		public double[] dropitemPercent;
		public double size;
	}
}
