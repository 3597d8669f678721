// Stand-in for the ad service: no ad network is rebuilt; each call is logged.
using System;
using UnityEngine;

public class AdControl : ControlsBase<AdControl>
{
	public void ShowAd (string id, Action onShown = null, Action onClosed = null)
	{
		Debug.Log ("ad " + id + " shown");
	}

	public void HideBanner ()
	{
		Debug.Log ("banner hidden");
	}
}
