/*
 * Builds the chapter and level selection screen from the player's saved progress and sends level
 * picks to GameView. InitView runs once from Start: it marks which chapter cards are open, writes
 * each chapter's star total out of 30, and wires the ten level buttons. Two states share
 * m_ChapterTag and m_IsLevel. One is a scrollable chapter strip; the other is a level grid that
 * ClickChapter raises over it and ClickBack lowers again. RefreshLevel redraws the grid for
 * whichever chapter m_ChapterTag holds, so the tag must be set before it runs. Progress is indexed
 * by global level, ten per chapter, so levelStar needs at least 50 entries and clearance at least
 * 49.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelView : ViewBase<LevelView>
{
	/// <summary>
	/// Title text, switched between the chapter and level captions by ClickChapter and ClickBack.
	/// </summary>
	public Text m_Title;
	/// <summary>
	/// Chapter strip. It needs a ScrollRect, a ScrollRectCenter, and a Viewport/Content child whose
	/// X is tweened when the chapter changes.
	/// </summary>
	public Transform m_Chapter;
	/// <summary>
	/// Level grid panel, slid up 500 units on entering level mode and back down by the same amount
	/// on return.
	/// </summary>
	public Transform m_Level;
	/// <summary>
	/// One card per chapter, indexed by chapter number; InitView reads indexes 0 to 4. Each card
	/// needs a "star" child holding "num" text and a "progress" image.
	/// </summary>
	public GameObject[] m_ChapterItem;
	/// <summary>
	/// Ten level buttons reused for every chapter; slot k stands for global level k + m_ChapterTag
	/// * 10. Each needs an Image and the children "num", "star_1", "star_2" and "star_3".
	/// </summary>
	public GameObject [] m_LevelItem;
	/// <summary>
	/// Connectors between neighbouring level buttons. Entry k sits between slots k and k+1, so nine
	/// are used.
	/// </summary>
	public GameObject [] m_LevelLine;

	//当前游戏章节标记
	private int m_ChapterTag;

	//是否章节关卡
	private bool m_IsLevel;

	/// <summary>
	/// Unity calls this once before the first frame, and it is the only caller of InitView here.
	/// </summary>
	void Start ()
	{
		// Requests an ad before the view is built.
		ControlsBase<AdControl>.Instance.ShowAd("4",null,null);

		InitView ();
	}

	void Update ()
	{
		
	}

	//初始化界面
	void InitView ()
	{
		// clearance[k] == 1 means global level k+1 is open, the same reading RefreshLevel uses, so
		// clearance[9] opens level 10, the first level of chapter 2.
		int[] clearance = ControlsBase<UserBaseInfoControl>.Instance.getClearance ();

		//第2章
		if (clearance [9] == 1) {
			// Chapter 2's card shows its star count and progress bar only once its first level is
			// open; otherwise they are hidden and the other sprite is used. Chapters 3 to 5 repeat
			// this with clearance[19], [29] and [39]. The first card is never toggled, so it keeps
			// its scene state.
			m_ChapterItem[1].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/ms");
			m_ChapterItem[1].transform.Find("star").Find("num").gameObject.SetActive(true);
			m_ChapterItem[1].transform.Find("star").Find("progress").gameObject.SetActive(true);
		}
		else 
		{
			m_ChapterItem[1].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/s");
			m_ChapterItem[1].transform.Find("star").Find("num").gameObject.SetActive(false);
			m_ChapterItem[1].transform.Find("star").Find("progress").gameObject.SetActive(false);
		}

		//第3章
		if (clearance [19] == 1) {
			m_ChapterItem[2].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/ms");
			m_ChapterItem[2].transform.Find("star").Find("num").gameObject.SetActive(true);
			m_ChapterItem[2].transform.Find("star").Find("progress").gameObject.SetActive(true);
		}
		else 
		{
			m_ChapterItem[2].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/s");
			m_ChapterItem[2].transform.Find("star").Find("num").gameObject.SetActive(false);
			m_ChapterItem[2].transform.Find("star").Find("progress").gameObject.SetActive(false);
		}

		//第4章
		if (clearance [29] == 1) {
			m_ChapterItem[3].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/ms");
			m_ChapterItem[3].transform.Find("star").Find("num").gameObject.SetActive(true);
			m_ChapterItem[3].transform.Find("star").Find("progress").gameObject.SetActive(true);
		}
		else 
		{
			m_ChapterItem[3].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/s");
			m_ChapterItem[3].transform.Find("star").Find("num").gameObject.SetActive(false);
			m_ChapterItem[3].transform.Find("star").Find("progress").gameObject.SetActive(false);
		}

		//第5章
		if (clearance [39] == 1) {
			m_ChapterItem[4].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/ms");
			m_ChapterItem[4].transform.Find("star").Find("num").gameObject.SetActive(true);
			m_ChapterItem[4].transform.Find("star").Find("progress").gameObject.SetActive(true);
		}
		else 
		{
			m_ChapterItem[4].transform.Find("star").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/zj/s");
			m_ChapterItem[4].transform.Find("star").Find("num").gameObject.SetActive(false);
			m_ChapterItem[4].transform.Find("star").Find("progress").gameObject.SetActive(false);
		}
	
		// levelStar[k] is the stars earned on global level k. RefreshLevel lights at most three
		// per level, which gives the cap of 30 for a chapter of ten.
		int[] levelStar = ControlsBase<UserBaseInfoControl>.Instance.getLevelStar ();

		int firstPass = 0;
		for (int i = 0; i < 10; i++) 
		{
			firstPass += levelStar [i];
		}
		// Example: 7 stars across levels 0 to 9 gives "7/30" and a fill of about 0.233. Totals are
		// also written for locked chapters, but their num and progress were hidden above.
		m_ChapterItem [0].transform.Find ("star").Find ("num").GetComponent<Text> ().text = firstPass + "/30";
		m_ChapterItem [0].transform.Find ("star").Find ("progress").GetComponent<Image> ().fillAmount = firstPass / 30.0f;

		int secondPass = 0;
		for (int i = 10; i < 20; i++) 
		{
			secondPass += levelStar [i];
		}
		m_ChapterItem [1].transform.Find ("star").Find ("num").GetComponent<Text> ().text = secondPass + "/30";
		m_ChapterItem [1].transform.Find ("star").Find ("progress").GetComponent<Image> ().fillAmount = secondPass / 30.0f;

		int thirdPass = 0;
		for (int i = 20; i < 30; i++) 
		{
			thirdPass += levelStar [i];
		}
		m_ChapterItem [2].transform.Find ("star").Find ("num").GetComponent<Text> ().text = thirdPass + "/30";
		m_ChapterItem [2].transform.Find ("star").Find ("progress").GetComponent<Image> ().fillAmount = thirdPass / 30.0f;

		int fourthPass = 0;
		for (int i = 30; i < 40; i++) 
		{
			fourthPass += levelStar [i];
		}
		m_ChapterItem [3].transform.Find ("star").Find ("num").GetComponent<Text> ().text = fourthPass + "/30";
		m_ChapterItem [3].transform.Find ("star").Find ("progress").GetComponent<Image> ().fillAmount = fourthPass / 30.0f;

		int fifthPass = 0;
		for (int i = 40; i < 50; i++) {
			fifthPass += levelStar [i];
		}
		m_ChapterItem [4].transform.Find ("star").Find ("num").GetComponent<Text> ().text = fifthPass + "/30";
		m_ChapterItem [4].transform.Find ("star").Find ("progress").GetComponent<Image> ().fillAmount = fifthPass / 30.0f;

		//给关卡添加监听事件
		for (int i = 0; i < m_LevelItem.Length; i++) 
		{
			// Copied into a local because the lambda would otherwise capture the single loop
			// variable i, and every button would see its final value.
			int index = i;
			// InitView runs only from Start, so each button gets exactly one listener.
			m_LevelItem [i].GetComponent<Button> ().onClick.AddListener (delegate {
				ClickLevel (index);
			});
		}
	}

	//点击关卡
	void ClickLevel (int level)
	{
		// Converts the grid slot to a global level; for example, chapter 2 slot 3 becomes 23.
		ViewBase<GameView>.Instance.SelectLevel(level + m_ChapterTag * 10);
	}

	/// <summary>
	/// Redraws the ten buttons and nine connectors for m_ChapterTag; tags outside 0 to 4 change
	/// nothing. An open level shows its number and three stars, lit up to its star count, and a
	/// locked one hides them.
	/// </summary>
	void RefreshLevel ()
	{
		// Re-read on every call, so the grid reflects progress gained since InitView.
		int[] clearance = ControlsBase<UserBaseInfoControl>.Instance.getClearance ();
		int[] levelStar = ControlsBase<UserBaseInfoControl>.Instance.getLevelStar ();
		


		//第一章节
		if (m_ChapterTag == 0) 
		{
			//关卡项
			for (int i = 0; i < 9; i++) 
			{
				// In chapter 1, clearance[i] opens slot i+1, so this loop covers slots 1 to 9 and
				// connector i. Slot 0 is drawn after the loop.
				if (clearance [i] == 1) 
				{
					m_LevelItem [i + 1].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h1");
					m_LevelItem [i + 1].transform.Find ("num").gameObject.SetActive(true);
					m_LevelItem [i + 1].transform.Find ("star_1").gameObject.SetActive(true);
					m_LevelItem [i + 1].transform.Find ("star_2").gameObject.SetActive(true);
					m_LevelItem [i + 1].transform.Find ("star_3").gameObject.SetActive(true);
					// Connector 4 uses its own sprite pair, in both the open and the locked state.
					if (i == 4) 
					{
						m_LevelLine [i].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1");
					}
					else
					{
						m_LevelLine [i].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s01");
					}

					for (int j = 0; j < 3; j++) 
					{
						// Star j (0 to 2) is lit when the level has more than j stars. For
						// example, 2 stars lights star_1 and star_2 and leaves star_3 dim.
						if (levelStar [i + 1] > j) 
						{
							m_LevelItem [i + 1].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x");
						}
						else
						{
							m_LevelItem [i + 1].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x-01");
						}
					}
				}
				else
				{
					m_LevelItem [i + 1].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h2");
					m_LevelItem [i + 1].transform.Find ("num").gameObject.SetActive(false);
					m_LevelItem [i + 1].transform.Find ("star_1").gameObject.SetActive(false);
					m_LevelItem [i + 1].transform.Find ("star_2").gameObject.SetActive(false);
					m_LevelItem [i + 1].transform.Find ("star_3").gameObject.SetActive(false);
					if (i == 4) 
					{
						m_LevelLine [i].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1_1");
					}
					else
					{
						m_LevelLine [i].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/s02");
					}
				}
			}

			//第一关星级
			m_LevelItem [0].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h1");
			// Level 0 is drawn as open whatever clearance holds, with its stars taken from
			// levelStar[0].
			m_LevelItem [0].transform.Find ("num").gameObject.SetActive(true);
			for (int j = 0; j < 3; j++) 
			{
				m_LevelItem [0].transform.Find ("star_" + (j + 1)).gameObject.SetActive(true);
				if (levelStar [0] > j) 
				{
					m_LevelItem [0].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x");
				}
				else
				{
					m_LevelItem [0].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x-01");
				}
			}
			
			// Each chapter branch returns, so only one set of index offsets is ever applied.
			return;
		}

		//第二章节
		if (m_ChapterTag == 1) 
		{
			//关卡项
			for (int i = 9; i < 19; i++) 
			{
				// From chapter 2 on, slot i-9 is open when clearance[i] is 1. So slot 0 reads
				// clearance[9] (global level 10), and its stars come from levelStar[10].
				if (clearance [i] == 1) 
				{
					m_LevelItem [i - 9].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h1");
					m_LevelItem [i - 9].transform.Find ("num").gameObject.SetActive(true);
					m_LevelItem [i - 9].transform.Find ("star_1").gameObject.SetActive(true);
					m_LevelItem [i - 9].transform.Find ("star_2").gameObject.SetActive(true);
					m_LevelItem [i - 9].transform.Find ("star_3").gameObject.SetActive(true);


					for (int j = 0; j < 3; j++) 
					{
						if (levelStar [i + 1] > j) 
						{
							m_LevelItem [i - 9].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x");
						}
						else
						{
							m_LevelItem [i - 9].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x-01");
						}
					}
				}
				else
				{
					m_LevelItem [i - 9].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h2");
					m_LevelItem [i - 9].transform.Find ("num").gameObject.SetActive(false);
					m_LevelItem [i - 9].transform.Find ("star_1").gameObject.SetActive(false);
					m_LevelItem [i - 9].transform.Find ("star_2").gameObject.SetActive(false);
					m_LevelItem [i - 9].transform.Find ("star_3").gameObject.SetActive(false);
				}
			}

			//关卡间隔样式
			for (int i = 10; i < 19; i++) 
			{
				// Connectors are drawn in a second loop. Connector i-10 follows whether global
				// level i+1, the slot after it, is open; for example, i = 10 sets connector 0 from
				// slot 1.
				if (clearance [i] == 1) 
				{
					// Connector 4 again gets its own sprites.
					if (i - 10 == 4) 
					{
						m_LevelLine [i - 10].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1");
					}
					else
					{
						m_LevelLine [i - 10].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s01");
					}
				}
				else 
				{
					if (i - 10 == 4) 
					{
						m_LevelLine [i - 10].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1_1");
					}
					else
					{
						m_LevelLine [i - 10].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s02");
					}
				}
			}
			return;
		}

		//第三章节
		if (m_ChapterTag == 2) 
		{
			//关卡项
			for (int i = 19; i < 29; i++) 
			{
				// Same pattern as chapter 2, shifted by 10: slot i-19 reads clearance[i] and
				// levelStar[i+1].
				if (clearance [i] == 1) 
				{
					m_LevelItem [i - 19].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h1");
					m_LevelItem [i - 19].transform.Find ("num").gameObject.SetActive(true);
					m_LevelItem [i - 19].transform.Find ("star_1").gameObject.SetActive(true);
					m_LevelItem [i - 19].transform.Find ("star_2").gameObject.SetActive(true);
					m_LevelItem [i - 19].transform.Find ("star_3").gameObject.SetActive(true);


					for (int j = 0; j < 3; j++) 
					{
						if (levelStar [i + 1] > j) 
						{
							m_LevelItem [i - 19].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x");
						}
						else
						{
							m_LevelItem [i - 19].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x-01");
						}
					}
				}
				else
				{
					m_LevelItem [i - 19].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h2");
					m_LevelItem [i - 19].transform.Find ("num").gameObject.SetActive(false);
					m_LevelItem [i - 19].transform.Find ("star_1").gameObject.SetActive(false);
					m_LevelItem [i - 19].transform.Find ("star_2").gameObject.SetActive(false);
					m_LevelItem [i - 19].transform.Find ("star_3").gameObject.SetActive(false);
				}
			}

			//关卡间隔样式
			for (int i = 20; i < 29; i++) 
			{
				if (clearance [i] == 1) 
				{
					if (i - 20 == 4) 
					{
						m_LevelLine [i - 20].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1");
					}
					else
					{
						m_LevelLine [i - 20].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s01");
					}
				}
				else 
				{
					if (i - 20 == 4) 
					{
						m_LevelLine [i - 20].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1_1");
					}
					else
					{
						m_LevelLine [i - 20].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s02");
					}
				}
			}
			return;
		}

		//第四章节
		if (m_ChapterTag == 3) 
		{
			//关卡项
			for (int i = 29; i < 39; i++) 
			{
				// Chapter 4 uses the same pattern, shifted by 29.
				if (clearance [i] == 1) 
				{
					m_LevelItem [i - 29].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h1");
					m_LevelItem [i - 29].transform.Find ("num").gameObject.SetActive(true);
					m_LevelItem [i - 29].transform.Find ("star_1").gameObject.SetActive(true);
					m_LevelItem [i - 29].transform.Find ("star_2").gameObject.SetActive(true);
					m_LevelItem [i - 29].transform.Find ("star_3").gameObject.SetActive(true);


					for (int j = 0; j < 3; j++) 
					{
						if (levelStar [i + 1] > j) 
						{
							m_LevelItem [i - 29].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x");
						}
						else
						{
							m_LevelItem [i - 29].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x-01");
						}
					}
				}
				else
				{
					m_LevelItem [i - 29].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h2");
					m_LevelItem [i - 29].transform.Find ("num").gameObject.SetActive(false);
					m_LevelItem [i - 29].transform.Find ("star_1").gameObject.SetActive(false);
					m_LevelItem [i - 29].transform.Find ("star_2").gameObject.SetActive(false);
					m_LevelItem [i - 29].transform.Find ("star_3").gameObject.SetActive(false);
				}
			}

			//关卡间隔样式
			for (int i = 30; i < 39; i++) 
			{
				if (clearance [i] == 1) 
				{
					if (i - 30 == 4) 
					{
						m_LevelLine [i - 30].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1");
					}
					else
					{
						m_LevelLine [i - 30].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s01");
					}
				}
				else 
				{
					if (i - 30 == 4) 
					{
						m_LevelLine [i - 30].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1_1");
					}
					else
					{
						m_LevelLine [i - 30].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s02");
					}
				}
			}
			return;
		}

		//第五章节
		if (m_ChapterTag == 4) 
		{
			//关卡项
			for (int i = 39; i < 49; i++) 
			{
				// Chapter 5 shifts by 39; its last slot reads clearance[48] and levelStar[49].
				if (clearance [i] == 1) 
				{
					m_LevelItem [i - 39].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h1");
					m_LevelItem [i - 39].transform.Find ("num").gameObject.SetActive(true);
					m_LevelItem [i - 39].transform.Find ("star_1").gameObject.SetActive(true);
					m_LevelItem [i - 39].transform.Find ("star_2").gameObject.SetActive(true);
					m_LevelItem [i - 39].transform.Find ("star_3").gameObject.SetActive(true);


					for (int j = 0; j < 3; j++) 
					{
						if (levelStar [i + 1] > j) 
						{
							m_LevelItem [i - 39].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x");
						}
						else
						{
							m_LevelItem [i - 39].transform.Find ("star_" + (j + 1)).GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite> ("Texture/ui/gq/x-01");
						}
					}
				}
				else
				{
					m_LevelItem [i - 39].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/h2");
					m_LevelItem [i - 39].transform.Find ("num").gameObject.SetActive(false);
					m_LevelItem [i - 39].transform.Find ("star_1").gameObject.SetActive(false);
					m_LevelItem [i - 39].transform.Find ("star_2").gameObject.SetActive(false);
					m_LevelItem [i - 39].transform.Find ("star_3").gameObject.SetActive(false);
				}
			}

			//关卡间隔样式
			for (int i = 40; i < 49; i++) 
			{
				if (clearance [i] == 1) 
				{
					if (i - 40 == 4) 
					{
						m_LevelLine [i - 40].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1");
					}
					else
					{
						m_LevelLine [i - 40].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s01");
					}
				}
				else 
				{
					if (i - 40 == 4) 
					{
						m_LevelLine [i - 40].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s1_1");
					}
					else
					{
						m_LevelLine [i - 40].GetComponent<Image> ().sprite = ResourcesLoad.Load<Sprite>("Texture/ui/gq/s02");
					}
				}
			}
			return;
		}
	}

	//设置章节index
	public void SetChapterIndex (int index)
	{
		// Only stores the tag. Nothing is redrawn until ClickChapter calls RefreshLevel.
		m_ChapterTag = index;
	}

	//点击章节
	public void ClickChapter (int tag)
	{
		//点击关卡
		if (tag == m_ChapterTag) 
		{
			// Tapping the already-centred chapter enters level mode. Tapping it again while in
			// level mode only redraws.
			if (!m_IsLevel) 
			{
				m_IsLevel = true;

				m_Title.text = "关卡";
				// Horizontal scrolling is locked so the strip cannot be dragged to another chapter
				// while the grid is up.
				m_Chapter.GetComponent<ScrollRect> ().horizontal = false;

				// Blendable relative moves add onto any tween still running. ClickBack undoes them
				// with the same amounts in the opposite direction.
				m_Chapter.DOBlendableLocalMoveBy (new Vector3 (0, 350), 0.5f);
				m_Level.DOBlendableLocalMoveBy (new Vector3 (0, 500), 0.5f);

				for (int i = 0; i < m_ChapterItem.Length; i++) 
				{
					if (i != tag) 
					{
						// The other cards are raised a further 300 and disabled, so only the
						// selected chapter's card stays clickable in level mode.
						m_ChapterItem[i].transform.DOBlendableLocalMoveBy(new Vector3 (0, 300), 0.5f);
						m_ChapterItem[i].GetComponent<Button> ().interactable = false;
					}
				}
			}
		}
		else
		{
			// Tapping a different card only selects and centres it; level mode is not entered.
			m_ChapterTag = tag;
			// Stopped first so the strip's own centring does not run against the tween below.
			m_Chapter.GetComponent<ScrollRectCenter> ().Stop();
			// Moves the content to X = 500 - 375 * tag over half a second; for example, tag 2
			// gives -250.
			m_Chapter.Find ("Viewport").Find ("Content").DOLocalMoveX (500 - 375 * tag, 0.5f).SetEase (Ease.OutQuad);
		}

		// Called in both branches so the grid always matches the current m_ChapterTag.
		RefreshLevel ();
	}

	//点击返回
	public void ClickBack ()
	{
		// In chapter mode, Back closes the whole screen.
		if (!m_IsLevel) 
		{
			Destroy (gameObject);
			return;
		}

		// Reverses ClickChapter: restores the caption, unlocks scrolling, and lowers the strip and
		// grid by the amounts they were raised.
		m_Title.text = "章节";
		m_IsLevel = false;
		m_Chapter.GetComponent<ScrollRect> ().horizontal = true;

		m_Chapter.DOBlendableLocalMoveBy (new Vector3 (0, -350), 0.5f);
		m_Level.DOBlendableLocalMoveBy (new Vector3 (0, -500), 0.5f);

		for (int i = 0; i < m_ChapterItem.Length; i++) 
		{
			if (i != m_ChapterTag) 
			{
				// Only cards still above y = -200 are moved down 300. Every card other than the
				// selected one is re-enabled either way.
				if (m_ChapterItem [i].transform.localPosition.y > -200) 
				{
					m_ChapterItem [i].transform.DOBlendableLocalMoveBy (new Vector3 (0, -300), 0.5f);
				}
				m_ChapterItem [i].GetComponent<Button> ().interactable = true;
			}
		}

		// After one second, every card's y is set to -205 and its x is kept.
		Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval (1);
		sequence.AppendCallback (() => {
			// Skipped when the grid was opened again, or the screen closed, within that second.
			if (m_IsLevel || this == null) 
			{
				return;
			}
			for (int i = 0; i < m_ChapterItem.Length; i++) 
			{
				m_ChapterItem[i].transform.localPosition = new Vector3 (m_ChapterItem[i].transform.localPosition.x, -205);
			}
		});
	}
}
