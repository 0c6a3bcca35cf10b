/*
 * Serializable level data: the goal distance and seven platform-type percentages per level, which
 * LevelController reads as cumulative weights out of 100. LevelSettingsHolder loads and saves the
 * container as the binary levelConfig resource.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class LevelSettings
{
	public int levelNumber;
	public int distanceToReach;
	/// <summary>
	/// By default all weight goes to type 0.
	/// </summary>
	public int[] platformPersents = new int[] { 100, 0, 0, 0, 0, 0, 0 };
}

[Serializable]
public class LevelSettingsContainer
{
	public List<LevelSettings> levels = new List<LevelSettings>();
}

[CreateAssetMenu]
public class LevelSettingsHolder : ScriptableObject {
	public LevelSettingsContainer levelSettings;

	public void LoadSettings() {
		levelSettings = Core.Serializer.DeserializeFromResourses<LevelSettingsContainer>("levelConfig", 
			Core.Serializer.SerializeType.Binary);
	}

	public void SaveSettings() {
		Core.Serializer.SerializeToResources<LevelSettingsContainer>(levelSettings, "levelConfig", 
			Core.Serializer.SerializeType.Binary);
	}
}
