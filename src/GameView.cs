/*
 * A singleton view that holds per-run level state: stars collected, the game-over flag, the player
 * spawn point and the callbacks to run after a death. SelectLevel and NextLevel read and write the
 * unlock and star arrays through UserBaseInfoControl, save them, and load the scene named "Level
 * N", where N is the zero-based level index plus one. GameOver shows an ad, vibrates and breaks
 * the player into ten corpse pieces. One second later it respawns the player at m_PlayerStartPos
 * and invokes every registered callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameView : ViewBase<GameView> {

	public delegate void GameOverEvent ();

	public int m_TestLevel;
	[HideInInspector]
	public int m_ThisLevelStar = 0;
	public bool m_IsGameOver = false;

	public Vector2 m_PlayerStartPos;

	public bool m_IsSwitchEffect = true;

	/// <summary>
	/// Objects such as Enemy add their reset methods here. Entries run in insertion order, and a
	/// method added twice runs twice.
	/// </summary>
	public List<GameOverEvent> m_GameOverEventList = new List<GameOverEvent>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AddStar(){
		m_ThisLevelStar++;
	}

	public void SelectLevel(int level){
		ControlsBase<AdControl>.Instance.HideBanner ();
		m_IsSwitchEffect = true;
		m_ThisLevelStar = 0;
		// Level 0 can always be chosen. Any other level needs clearance[level-1] == 1. For
		// example, level 2 needs clearance[1] and loads "Level 3". If the level is locked, no
		// scene loads, but the save and the flag reset still happen.
		if (level == 0) {
			ControlsBase<UserBaseInfoControl>.Instance.setSelectLevel (0);
			MySceneManager.Instance.LoadSceneAsync("Level 1");
		} else {
			int[] clearance = ControlsBase<UserBaseInfoControl>.Instance.getClearance();
			if (clearance [level - 1] == 1) {
				ControlsBase<UserBaseInfoControl>.Instance.setSelectLevel (level);
				MySceneManager.Instance.LoadSceneAsync("Level " + (level + 1));
			}
		}
		SaveDataManager.Instance.SaveDate ();
		m_IsGameOver = false;
	}

	public void NextLevel()
	{
		ControlsBase<AdControl>.Instance.HideBanner ();
		// If this is the last level, the view returns to MainView instead. For example, with 10
		// entries and index 9 selected, 9+1 >= 10.
		if (ControlsBase<UserBaseInfoControl>.Instance.getSelectLevel () + 1 >= ControlsBase<UserBaseInfoControl>.Instance.getClearance ().Length) {
			Destroy (this.gameObject);
			MySceneManager.Instance.LoadSceneAsync("MainView");
		}else{
			ControlsBase<AdControl>.Instance.ShowAd("2");
			m_IsSwitchEffect = true;
			int[] clearance = ControlsBase<UserBaseInfoControl>.Instance.getClearance();
			// Marks the level just finished as cleared.
			clearance [ControlsBase<UserBaseInfoControl>.Instance.getSelectLevel ()] = 1;
			ControlsBase<UserBaseInfoControl>.Instance.setClearance (clearance);
			int[] levelStar = ControlsBase<UserBaseInfoControl>.Instance.getLevelStar();
			// The stored star count is only replaced when this run scored more.
			if (levelStar [ControlsBase<UserBaseInfoControl>.Instance.getSelectLevel ()] < m_ThisLevelStar) {
				levelStar [ControlsBase<UserBaseInfoControl>.Instance.getSelectLevel ()] = m_ThisLevelStar;
				ControlsBase<UserBaseInfoControl>.Instance.setLevelStar (levelStar);
			}
			m_ThisLevelStar = 0;
			// Advances the index before loading. Finishing index 2 therefore saves index 3 and
			// loads "Level 4".
			ControlsBase<UserBaseInfoControl>.Instance.setSelectLevel (ControlsBase<UserBaseInfoControl>.Instance.getSelectLevel () + 1);
			SaveDataManager.Instance.SaveDate ();
			MySceneManager.Instance.LoadSceneAsync("Level " + (ControlsBase<UserBaseInfoControl>.Instance.getSelectLevel () + 1));
			m_IsGameOver = false;
		}
	}

	public void addGameOverEvent(GameOverEvent func){
		m_GameOverEventList.Add (func);
	}

	public void clearGameOverEvent(){
		m_GameOverEventList.Clear ();
	}

	public void GameOver()
	{
		if (m_IsGameOver == false) {
			ControlsBase<AdControl>.Instance.ShowAd("3");
			Vibration ();
			m_IsGameOver = true;
			m_IsSwitchEffect = false;
			// The parent is captured before the player is destroyed, so the delayed callback can
			// still attach the new player to it.
			Transform parent = ViewBase<Player>.Instance.transform.parent;
			if (ViewBase<Player>.Instance) {
				for (int i = 0; i < 10; i++) {
					// Loads prefabs Corpse_00 through Corpse_09.
					GameObject corpse = Instantiate (ResourcesLoad.Load<GameObject> ("Prefab/Player/Corpse_0" + i));
					corpse.transform.SetParent (ViewBase<Player>.Instance.transform.parent, false);
					corpse.transform.position = new Vector3 (ViewBase<Player>.Instance.transform.position.x, ViewBase<Player>.Instance.transform.position.y, 0.05f);
					// Each piece gets a random velocity, with x between -5 and 5 and y between 0
					// and 10, so pieces burst upward. The spin is 20 times x, so x = 3 gives 60.
					float x = Random.Range (-5f, 5f);
					float y = Random.Range (0f, 10f);
					corpse.GetComponent<Rigidbody2D> ().velocity = new Vector2 (x,y);
					corpse.GetComponent<Rigidbody2D> ().MoveRotation (x * 20f);
				}
				
				Destroy (ViewBase<Player>.Instance.gameObject);
			}

			Sequence seq = DOTween.Sequence ();
			seq.AppendInterval (1f);
			seq.AppendCallback(() => {
				GameObject player = Instantiate (ResourcesLoad.Load<GameObject> ("Prefab/Player/Player"));
				player.transform.SetParent (parent, false);
				player.transform.position = m_PlayerStartPos;
				// The flag is cleared before the callbacks run, so a new death can be handled
				// after respawn.
				m_IsGameOver = false;
				foreach (var item in m_GameOverEventList) {
					if (item != null) {
						item ();
					}
				}
				return;
			});
		}
	}

	public void Vibration()
	{
		// Vibrates only when the user's vibration setting is on.
		if (ControlsBase<UserBaseInfoControl>.Instance.getVibrationState ()) {
			ControlsBase<AndroidControl>.Instance.CallAndroidVibration ();
		}
	}
}
