using UnityEngine;

/// <summary>
/// A screen or object of which one is live at a time: Instance is set to it in Awake.
/// </summary>
public class ViewBase<T> : MonoBehaviour where T : ViewBase<T>
{
	public static T Instance;

	void Awake ()
	{
		Instance = (T)this;
	}
}
