using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects that the game's scenes and prefabs hold, built in code, with the buttons wired
/// as the Inspector would. The example and the tests both build from here.
/// </summary>
public static class Scenes
{
	static GameObject Make (string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject (name, components);
		go.transform.SetParent (parent, false);
		return go;
	}

	public static GameView Game (Vector2 playerStartPos)
	{
		GameView game = Make ("GameView", null, typeof (GameView)).GetComponent<GameView> ();
		game.m_PlayerStartPos = playerStartPos;
		return game;
	}

	// The level-select screen; its child "back" is the back button.
	public static LevelView LevelSelect ()
	{
		GameObject screen = Make ("LevelView", null);
		LevelView view = screen.AddComponent<LevelView> ();
		view.m_Title = Make ("title", screen.transform, typeof (Text)).GetComponent<Text> ();
		GameObject strip = Make ("chapter", screen.transform, typeof (ScrollRect), typeof (ScrollRectCenter));
		view.m_Chapter = strip.transform;
		Transform content = Make ("Content", Make ("Viewport", strip.transform).transform).transform;
		content.localPosition = new Vector3 (500, 0);
		view.m_ChapterItem = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			int tag = i;
			GameObject card = Make ("chapter_" + i, content, typeof (Image), typeof (Button));
			card.transform.localPosition = new Vector3 (375 * i, -205);
			card.GetComponent<Button> ().onClick.AddListener (() => view.ClickChapter (tag));
			Transform star = Make ("star", card.transform, typeof (Image)).transform;
			Make ("num", star, typeof (Text));
			Make ("progress", star, typeof (Image));
			view.m_ChapterItem [i] = card;
		}
		view.m_Level = Make ("level", screen.transform).transform;
		view.m_LevelItem = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			view.m_LevelItem [i] = Make ("level_" + i, view.m_Level, typeof (Image), typeof (Button));
			Make ("num", view.m_LevelItem [i].transform, typeof (Text));
			for (int j = 1; j <= 3; j++) {
				Make ("star_" + j, view.m_LevelItem [i].transform, typeof (Image));
			}
		}
		view.m_LevelLine = new GameObject[9];
		for (int i = 0; i < 9; i++) {
			view.m_LevelLine [i] = Make ("line_" + i, view.m_Level, typeof (Image));
		}
		Make ("back", screen.transform, typeof (Button)).GetComponent<Button> ().onClick.AddListener (view.ClickBack);
		return view;
	}

	// A level: the player's prefabs under their Resources paths, and a Player under the level root.
	public static Transform Level (Vector2 playerPos)
	{
		Engine.Prefab ("Prefab/Player/Player", typeof (BoxCollider2D), typeof (Rigidbody2D), typeof (Player)).tag = "Player";
		for (int i = 0; i < 10; i++) {
			Engine.Prefab ("Prefab/Player/Corpse_0" + i, typeof (Rigidbody2D));
		}
		Transform root = Make ("Level", null).transform;
		root.position = new Vector3 (0, 1);
		GameObject player = Make ("Player", root, typeof (BoxCollider2D), typeof (Rigidbody2D), typeof (Player));
		player.tag = "Player";
		player.transform.position = playerPos;
		return root;
	}

	// An enemy with three sprite frames, and a "wall" at wallX.
	public static Enemy Enemy (float x, float wallX)
	{
		Enemy enemy = Make ("Enemy", null, typeof (SpriteRenderer), typeof (BoxCollider2D), typeof (Enemy)).GetComponent<Enemy> ();
		enemy.transform.position = new Vector3 (x, 0);
		enemy.SpriteArray = new Sprite[] { new Sprite { name = "walk_0" }, new Sprite { name = "walk_1" }, new Sprite { name = "walk_2" } };
		GameObject wall = Make ("wall", null, typeof (BoxCollider2D));
		wall.tag = "wall";
		wall.transform.position = new Vector3 (wallX, 0);
		return enemy;
	}

	public static TwirlEffect Camera (Shader shader)
	{
		TwirlEffect twirl = Make ("Main Camera", null, typeof (TwirlEffect)).GetComponent<TwirlEffect> ();
		twirl.shader = shader;
		return twirl;
	}

	public static LoadingView Loading ()
	{
		GameObject screen = Make ("LoadingView", null);
		LoadingView view = screen.AddComponent<LoadingView> ();
		view.m_Fill = Make ("fill", screen.transform, typeof (Image)).GetComponent<Image> ();
		view.m_Fill.fillAmount = 0;
		return view;
	}
}
