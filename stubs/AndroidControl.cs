// Stand-in for the vibration device: counts the vibrations and logs them.
using UnityEngine;

public class AndroidControl : ControlsBase<AndroidControl>
{
	public int m_Vibrations;

	public void CallAndroidVibration ()
	{
		m_Vibrations++;
		Debug.Log ("vibration " + m_Vibrations);
	}
}
