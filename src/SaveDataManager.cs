using UnityEngine;

public class SaveDataManager : ControlsBase<SaveDataManager>
{
	// Writes the progress kept in PlayerPrefs to disk.
	public void SaveDate ()
	{
		PlayerPrefs.Save ();
	}
}
