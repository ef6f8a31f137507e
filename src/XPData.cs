/*
 * Turns a list of XP amounts for each level into running XP totals. For example, with the list
 * [10, 20, 30], level 1 starts at 10 XP and needs 30 for the next level. Level n reads list
 * entries 0 through n, so the list needs at least n + 1 entries, or the indexer throws.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (fileName = "XP Data")]
public class XPData : ScriptableObject {

	// Inspector
	[SerializeField]
	private List<int> extraXPToLevel;

	// Methods
	public int XPToNextLevel (int currentLevel) {
		int levelCeiling = 0;

		// Adds entries 0 through currentLevel, which gives the XP total at which this level ends.
		for (int i = 0; i <= currentLevel; i++) {
			levelCeiling = levelCeiling + extraXPToLevel [i];
		}

		return levelCeiling;
	}

	public int XPAtStartOfLevel (int currentLevel) {
		if (currentLevel == 0) {
			return 0;
		}

		int levelStart = 0;

		// Adds entries before currentLevel, which gives the total at which the previous level
		// ended.
		for (int i = 0; i < currentLevel; i++) {
			levelStart = levelStart + extraXPToLevel [i];
		}

		return levelStart;
	}

}
