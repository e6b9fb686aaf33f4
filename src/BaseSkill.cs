/*
 * Shared base for active and passive skills: holds identity, level and text fields, picks the
 * Japanese or default text by the current language, and leaves the level-up and main-value rules
 * to subclasses.
 */
using System;
using UnityEngine;

public abstract class BaseSkill {
    public int Id { get; set; }
    public string Name { get; set; }
    public string NameJp { get; set; }
    public string LocalizedName()
    {
        return (LocalizeManager.Language() == "jp") ? NameJp : Name;
    }
    public int Level { get; set; }
    public string Image { get; set; }
    public string Description { get; set; }
    public string DescriptionJp { get; set; }
    public string LocalizeDescription()
    {
        return (LocalizeManager.Language () == "jp") ? DescriptionJp : Description;
    }

    public Sprite Sprite() 
    {
		// Loads every sprite under Equip/skill on each call and returns the first whose name
		// equals Image, or null if none does.
		var sprites = Resources.LoadAll<Sprite>("Equip/skill");
		return Array.Find(sprites, sprite => sprite.name.Equals(Image));
    }

	public string ShowInfo() {
		return "[" + LocalizedName() + "] " + LocalizeDescription();
	}

	public abstract bool LevelUp(SkillLevel s);
	public abstract double MainAttribute();
}
