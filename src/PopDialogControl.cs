using UnityEngine;

public class PopDialogControl : ControlsBase<PopDialogControl>
{
	// Opens the dialog whose prefab is at the Resources path.
	public void popSecPageDialog (string path)
	{
		GameObject.Instantiate (ResourcesLoad.Load<GameObject> (path));
	}
}
