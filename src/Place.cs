/*
 * Place data read from a data row, with the battle background sprite loaded from BattleBackground
 * once at construction. Name and NameJp can only be set from outside, and callers read the name
 * through LocalizedName, which picks by the current language.
 */
using UnityEngine;

public class Place {
	public Place(Entity_Place.Param p) {
		Id = p.id;
		Name = p.name;
		NameJp = p.name_jp;
		Image = p.image;
		Background = Resources.Load<Sprite>("BattleBackground/" + p.background);
		Description = p.description;
		ZoneId = p.zoneId;
		LocalId = p.localId;
		OpenRequirementId = p.openRequirementId;
	}

	public int Id { get; set; }
	public string Name { private get; set; }
	public string NameJp { private get; set; }
	public string LocalizedName() {
		return (LocalizeManager.Language() == "jp") ? NameJp : Name;
	}
	public string Image { get; set; }
	public Sprite Background { get; set; }
	public string Description { get; set; }
	public int ZoneId { get; set; }
	public int LocalId { get; set; }
	public int OpenRequirementId { get; set; }
}
