/// <summary>
/// One level step: its number, the uprate gained and the skill points spent.
/// </summary>
public class SkillLevel {
	public int level;
	public double uprate;
	public int usedSkillPoint;

	public SkillLevel() {}
	public SkillLevel(int l, double up, int u) {
		level = l;
		uprate = up;
		usedSkillPoint = u;
	}
}
