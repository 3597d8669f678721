/*
 * Grows a fill bar each frame, then, after a set time, opens a dialog from a prefab path once and
 * destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingView : ViewBase<LoadingView>
{
	public Image m_Fill;

	private bool m_IsOver;
	private float m_ElapsedTime;
	void Start ()
	{
		
	}

	void Update ()
	{
		m_ElapsedTime = m_ElapsedTime + Time.deltaTime;
		// The threshold scales with timeScale, and m_IsOver stops a second dialog from opening.
		if (m_ElapsedTime >= 5 * Time.timeScale) 
		{
			if (!m_IsOver) 
			{
				m_IsOver = true;

				ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Collect/Collect"); 
				Destroy (gameObject);
			}
		}
		else
		{
			m_Fill.fillAmount = m_Fill.fillAmount + 0.004f;
		}
	}
}
