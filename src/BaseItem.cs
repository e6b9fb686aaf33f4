/*
 * A plain class whose only state is a settable string Name, which stays null until assigned.
 */
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.UI;

public class BaseItem
{
	public BaseItem () { }
	public string Name { get; set; }
}
