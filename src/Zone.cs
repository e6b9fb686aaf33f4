/// <summary>
/// Zone data read from a data row, holding its id, image, description, zone number and difficulty.
/// Name and NameJp are write-only from outside and are read through LocalizedName, which picks by
/// the current language.
/// </summary>
public class Zone {
	public Zone(Entity_Zone.Param p) {
		Id = p.id;
		Name = p.name;
		NameJp = p.name_jp;
		Image = p.image;
		Description = p.description;
		ZoneId = p.zoneId;
		Difficulty = p.difficult;
	}

	public int Id { get; set; }
	public string Name { private get; set; }
	public string NameJp { private get; set; }
	public string LocalizedName() {
		return (LocalizeManager.Language() == "jp") ? NameJp : Name;
	}
	public string Image { get; set; }
	public string Description { get; set; }
	public int ZoneId { get; set; }
	public int Difficulty { get; set; }
}
