/*
 * Loads the per-level settings in Awake and picks platform type ids by a weighted random draw.
 * Level numbers are 1-based.
 */
using System;
using UnityEngine;

public class LevelController : MonoBehaviour
{
	public const int typesCount = 7;

	LevelSettingsContainer levelSettings;

	void Awake()
	{
		levelSettings = Core.Serializer.DeserializeFromResourses<LevelSettingsContainer>("levelConfig", Core.Serializer.SerializeType.Binary);
	}

	public int GetNextPlatformId (int levelNumber)
	{
		// Draws 1 to 100 and walks the cumulative percentages. With {60,30,10,...}, a draw of 75
		// passes 60, lands within 90 and returns 1.
		int random = UnityEngine.Random.Range (1, 101);
		int summ = 0;
		for (int i = 0; i < typesCount; i++)
		{
			summ += levelSettings.levels [levelNumber - 1].platformPersents [i];
			if (random <= summ)
				return i;
		}
		Debug.LogError ("Random persentage is out of bounds. Fix platform persentages on " + 
			levelNumber + " level. Outdone persentage : " + random + ".");
		return 0;
	}

	public int GetDistanceToReach (int levelNumber)
	{
		return levelSettings.levels[levelNumber - 1].distanceToReach;
	}
}
