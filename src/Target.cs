/*
 * Chooses which characters an action hits on a 3x3 formation of positions 0 to 8, where position /
 * 3 is the row and position % 3 the column. The range comes from the attacker or its skill.
 * Single-target ranges walk a priority list of positions and take the first alive candidate found
 * there. Area ranges gather every alive candidate matching a row, column or pattern.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Target : MonoBehaviour
{

    public enum Range
    {
        Single, Back, Row, Column, X, All, Unknown
    }

    /// <summary>
    /// Maps lowercase data strings to a Range; anything else is logged and becomes Unknown.
    /// </summary>
    public static Range RangeFromString(string s)
    {
        switch (s)
        {
            case "single":
                return Range.Single;
            case "row":
                return Range.Row;
            case "back":
                return Range.Back;
            case "column":
                return Range.Column;
            case "x":
                return Range.X;
            case "all":
                return Range.All;
            default:
                print("Unexpected: range");
                return Range.Unknown;
        }
    }

    public static List<BaseCharacter> DecideTarget(BaseCharacter attacker, List<BaseCharacter> targetsCandidate, ActiveSkill skill)
    {

        // 行動不能（スタン）時の動作を決める部分
        Range actRange;
        // A stunned attacker ignores its skill and acts with its own range.
        if (attacker.effect.ContainsKey(Status.Effect.STUN))
        {
            actRange = attacker.Range;
        }
        else if (skill != null)
        {
            actRange = skill.range;
        }
        else
        {
            actRange = attacker.Range;
        }

		List<BaseCharacter> targets = new List<BaseCharacter>();

        // Unknown falls through every case, so an empty list is returned.
        switch (actRange)
        {
            case Range.Single:
                targets.Add(Target.SelectSingleTarget(targetsCandidate, Target.PriorityFromMyPosition(attacker.Position)));
                break;
			case Range.Back:
				List<int> priority;
				// Back scans the attacker's own row from its highest position down first, then the
				// other rows in the same descending way.
				if (0 <= attacker.Position && attacker.Position <= 2)
				{
					priority = new List<int> { 2, 1, 0, 5, 4, 3, 8, 7, 6 };
				}
				else if (3 <= attacker.Position && attacker.Position <= 5)
				{
					priority = new List<int> { 5, 4, 3, 2, 1, 0, 8, 7, 6 };
				}
				else if (6 <= attacker.Position && attacker.Position <= 8)
				{
					priority = new List<int> { 8, 7, 6, 2, 1, 0, 5, 4, 3 };
				}
				else
				{
					print("Invalid attacker position");
					return null;
				}
				targets.Add(Target.SelectSingleTarget(targetsCandidate, priority));
				break;
            case Range.Row:
                // 同じ攻撃範囲の仲間まで攻撃
				BaseCharacter first = Target.SelectSingleTarget(targetsCandidate, Target.PriorityFromMyPosition(attacker.Position));
				int? firstLine = first.Position;
				targets.Add(first);

				// Sorting by position keeps the added targets in grid order; a first target at 4
				// is in row 1, so alive candidates at 3 and 5 are added.
				foreach (BaseCharacter candidate in (from i in targetsCandidate orderby i.Position select i))
				{
					if (!candidate.IsAlive())
						continue;
					
					if (candidate.Position == first.Position)
						continue;
					
					if ((firstLine / 3) == (candidate.Position / 3))
					{
						targets.Add(candidate);
					}
				}
                break;
            case Range.Column:
				BaseCharacter headColumn = SelectSingleTarget(targetsCandidate, PriorityFromMyPosition(attacker.Position));
				int? firstColumn = headColumn.Position;
				targets.Add(headColumn);

				foreach (BaseCharacter candidate in (from i in targetsCandidate orderby i.Position select i))
				{
					if (!candidate.IsAlive())
						continue;

					if (candidate.Position == headColumn.Position)
						continue;

					// The same remainder means the same column: a first target at 4 adds alive
					// candidates at 1 and 7.
					if ((firstColumn % 3) == (candidate.Position % 3))
					{
						targets.Add(candidate);
					}
				}
                break;
            case Range.X:
				// Corners and centre, the two diagonals of the 3x3 layout.
				var positions = new List<int> {0, 2, 4, 6, 8};
				foreach (BaseCharacter candidate in targetsCandidate)
				{
					if (!candidate.IsAlive()) 
						continue;

					if (positions.Contains(candidate.Position))
					{
						targets.Add(candidate);
					}
				}
				break;
            case Range.All:
				foreach (BaseCharacter candidate in targetsCandidate)
				{
					if (!candidate.IsAlive()) 
						continue;

    				targets.Add(candidate);
				}
                break;
        }
        return targets;
    }

	private static List<int> PriorityFromMyPosition(int position)
	{
        // Each list starts with the attacker's own row, then the other rows from the top; a
        // position outside 0 to 8 is logged and gives null.
        if (0 <= position && position <= 2)
        {
			return new List<int> {0, 1, 2, 3, 4, 5, 6, 7, 8};
        }
        else if (3 <= position && position <= 5)
        {
			return new List<int> {3, 4, 5, 0, 1, 2, 3, 6, 7, 8};
        }
        else if (6 <= position && position <= 8)
        {
			return new List<int> {6, 7, 8, 0, 1, 2, 3, 4, 5};
        }
		print("Invalid position");
        return null;
	}

	/// <summary>
	/// Returns the first alive candidate at a listed position, in list order, or null when none is
	/// found.
	/// </summary>
	private static BaseCharacter SelectSingleTarget(List<BaseCharacter> candidates, List<int> priority)
	{
		int i;
		foreach (int p in priority)
		{
			i = p;
			BaseCharacter target = candidates.Find(candidate => candidate.Position == i);
			if (target != null && target.IsAlive())
			{
				return target;
			}
		}
		return null;
	}
}
