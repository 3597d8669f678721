using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs: the selected level, and per level (global index 0
/// to 49) 1 for cleared and the best star count.
/// </summary>
public class UserBaseInfoControl : ControlsBase<UserBaseInfoControl>
{
	private const int m_LevelCount = 50;

	public int getSelectLevel ()
	{
		return PlayerPrefs.GetInt ("SelectLevel", 0);
	}

	public void setSelectLevel (int level)
	{
		PlayerPrefs.SetInt ("SelectLevel", level);
	}

	public int[] getClearance ()
	{
		return getLevels ("Clearance");
	}

	public void setClearance (int[] clearance)
	{
		setLevels ("Clearance", clearance);
	}

	public int[] getLevelStar ()
	{
		return getLevels ("LevelStar");
	}

	public void setLevelStar (int[] levelStar)
	{
		setLevels ("LevelStar", levelStar);
	}

	// Vibration is on unless it was saved off.
	public bool getVibrationState ()
	{
		return PlayerPrefs.GetInt ("Vibration", 1) == 1;
	}

	int[] getLevels (string key)
	{
		int[] levels = new int[m_LevelCount];
		string saved = PlayerPrefs.GetString (key, "");
		if (saved != "") {
			string[] values = saved.Split (',');
			for (int i = 0; i < m_LevelCount; i++) {
				levels [i] = int.Parse (values [i]);
			}
		}
		return levels;
	}

	void setLevels (string key, int[] levels)
	{
		PlayerPrefs.SetString (key, string.Join (",", levels));
	}
}
