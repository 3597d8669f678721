using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part: builds each screen, steps frames, clicks and drags, and prints what the
// game's own code did, job by job. Progress is kept in progress.txt in the working folder.
static class Program
{
	const float Frame = 1f / 60;
	const string Progress = "progress.txt";

	static UserBaseInfoControl User { get { return ControlsBase<UserBaseInfoControl>.Instance; } }

	static void Click (GameObject button) { button.GetComponent<Button> ().OnPointerClick (new PointerEventData ()); }

	static string Scene () { return SceneManager.GetActiveScene ().name ?? "none"; }

	static void Main ()
	{
		bool saved = File.Exists (Progress);
		Engine.PrefsPath = Progress;
		int next = User.getClearance ().TakeWhile (c => c == 1).Count ();
		Console.WriteLine (saved ? $"Saved progress from an earlier run: levels 1-{next} cleared, stars {string.Join (",", User.getLevelStar ().Take (10))}." : "No saved progress: a new game.");
		GameView game = Scenes.Game (new Vector2 (-3, 0));

		LevelView view = Scenes.LevelSelect ();
		Engine.Step (Frame);
		Console.WriteLine ("[1] Level select opened:");
		foreach (GameObject card in view.m_ChapterItem) {
			Transform star = card.transform.Find ("star");
			Console.WriteLine ($"    {card.name}: lock sprite {star.GetComponent<Image> ().sprite?.name ?? "(none)"}, stars {star.Find ("num").GetComponent<Text> ().text} (shown: {star.Find ("num").gameObject.activeSelf}), bar {star.Find ("progress").GetComponent<Image> ().fillAmount:0.00}");
		}

		Transform content = view.m_Chapter.Find ("Viewport").Find ("Content");
		Click (view.m_ChapterItem [2]);
		Engine.Steps (40, Frame);
		Console.WriteLine ($"[2] Tapped chapter 3: content x {content.localPosition.x}, grid slot 1 sprite {view.m_LevelItem [0].GetComponent<Image> ().sprite.name}");

		Click (view.m_ChapterItem [2]);
		Engine.Steps (40, Frame);
		Console.WriteLine ($"[3] Tapped the centred card: title {view.m_Title.text}, strip draggable {view.m_Chapter.GetComponent<ScrollRect> ().horizontal}, strip y {view.m_Chapter.localPosition.y:0}, card 1 y {view.m_ChapterItem [0].transform.localPosition.y} (tappable: {view.m_ChapterItem [0].GetComponent<Button> ().interactable})");
		Click (view.m_ChapterItem [2]);
		Engine.Steps (40, Frame);
		Console.WriteLine ($"    tapped again: strip y {view.m_Chapter.localPosition.y:0}, card 1 y {view.m_ChapterItem [0].transform.localPosition.y}: nothing moved");
		Click (view.transform.Find ("back").gameObject);
		Engine.Steps (70, Frame);

		content.localPosition = new Vector3 (-600, 0);
		view.m_Chapter.GetComponent<ScrollRectCenter> ().OnEndDrag (new PointerEventData ());
		Engine.Steps (40, Frame);
		Click (view.m_ChapterItem [3]);
		Engine.Steps (40, Frame);
		Console.WriteLine ($"[4] Dragged the strip to x -600: centred at x {content.localPosition.x}; a tap on chapter 4 gives title {view.m_Title.text}");

		Click (view.transform.Find ("back").gameObject);
		Engine.Steps (70, Frame);
		Console.WriteLine ($"[5] Back: title {view.m_Title.text}, card y {string.Join (", ", view.m_ChapterItem.Select (c => c.transform.localPosition.y))}");
		Click (view.m_ChapterItem [0]);
		Console.WriteLine ($"    tapped chapter 1: grid slot 1 sprite {view.m_LevelItem [0].GetComponent<Image> ().sprite.name}, number shown {view.m_LevelItem [0].transform.Find ("num").gameObject.activeSelf}");
		Click (view.transform.Find ("back").gameObject);
		Engine.Step (Frame);
		Console.WriteLine ($"    back again: level select closed: {view == null}");

		view = Scenes.LevelSelect ();
		Engine.Step (Frame);
		int locked = Math.Min (next + 1, 9);
		Click (view.m_LevelItem [locked]);
		Console.WriteLine ($"[6] Picked level {locked + 1} (cleared before it: {User.getClearance () [locked - 1] == 1}): scene {Scene ()}");
		Click (view.m_LevelItem [next]);
		Console.WriteLine ($"    picked level {next + 1}: scene {Scene ()}, selected level saved {User.getSelectLevel () + 1}");

		game.AddStar ();
		game.AddStar ();
		game.NextLevel ();
		Console.WriteLine ($"[7] Finished level {next + 1} with 2 stars: cleared {User.getClearance () [next]}, stars {User.getLevelStar () [next]}, scene {Scene ()}");
		game.SelectLevel (next);
		game.AddStar ();
		game.NextLevel ();
		Console.WriteLine ($"    replayed with 1 star: stars kept at {User.getLevelStar () [next]}");
		Engine.PrefsPath = Path.GetTempFileName ();
		User.setSelectLevel (49);
		game.NextLevel ();
		Engine.Step (Frame);
		Console.WriteLine ($"    on the last level: scene {Scene ()}, GameView gone: {game == null}");
		Engine.PrefsPath = Progress;
		Console.WriteLine ($"    restarted from {Progress}: level {next + 1} cleared {User.getClearance () [next]} with {User.getLevelStar () [next]} stars");

		game = Scenes.Game (new Vector2 (-3, 0));
		game.addGameOverEvent (() => Console.WriteLine ("    a game-over listener ran"));
		Transform level = Scenes.Level (new Vector2 (-3, 0));
		Player player = ViewBase<Player>.Instance;
		game.GameOver ();
		game.GameOver ();
		Engine.Step (Frame);
		Console.WriteLine ($"[8] Died: vibrations {ControlsBase<AndroidControl>.Instance.m_Vibrations}, corpses {Engine.Objects.Count (o => o.name.StartsWith ("Corpse"))} (a second game over added none), player gone: {player == null}");
		Engine.Steps (60, Frame);
		Player respawned = ViewBase<Player>.Instance;
		Console.WriteLine ($"    after 1 s: {respawned.name} under {respawned.transform.parent.name} at ({respawned.transform.position.x}, {respawned.transform.position.y})");

		Enemy enemy = Scenes.Enemy (0, 3);
		Engine.Steps (5, Frame);
		Console.WriteLine ($"[9] Enemy before Play: x {enemy.transform.position.x}");
		enemy.Play ();
		Engine.Steps (10, Frame);
		Console.WriteLine ($"    10 frames after Play: x {enemy.transform.position.x:0.0}, frame {enemy.GetComponent<SpriteRenderer> ().sprite.name}");
		while (enemy.transform.localScale.x > 0) {
			Engine.Step (Frame);
		}
		Console.WriteLine ($"    turned at the wall at x 3: x {enemy.transform.position.x:0.0}, facing {enemy.transform.localScale.x}");

		while (!game.m_IsGameOver) {
			Engine.Step (Frame);
		}
		Console.WriteLine ($"[10] Enemy touched the player at x {enemy.transform.position.x:0.0}: game over");
		Engine.Steps (70, Frame);
		Console.WriteLine ($"    after the respawn the enemy is back at x {enemy.transform.position.x}, facing {enemy.transform.localScale.x}");

		LoadingView loading = Scenes.Loading ();
		Engine.Steps (60, Frame);
		Console.WriteLine ($"[11] Loading: fill {loading.m_Fill.fillAmount:0.000} after 1 s");
		Engine.Steps (300, Frame);
		Console.WriteLine ($"    after 6 s: dialogs {string.Join (", ", Engine.Objects.Where (o => o.name.StartsWith ("Collect")).Select (o => o.name))}, loading screen closed: {loading == null}");

		TwirlEffect twirl = Scenes.Camera (new Shader ());
		Engine.Step (Frame);
		Vector4 centre = Engine.Blits.Last ().GetVector ("_CenterRadius");
		Console.WriteLine ($"[12] Twirl: _Angle {Engine.Blits.Last ().GetFloat ("_Angle"):0.000}, _CenterRadius ({centre.x}, {centre.y}, {centre.z}, {centre.w})");
		twirl.center = new Vector2 (0.5f, 0.3f);
		Engine.Source = new RenderTexture (1280, -720);
		Engine.Step (Frame);
		centre = Engine.Blits.Last ().GetVector ("_CenterRadius");
		Console.WriteLine ($"    flipped source, centre (0.5, 0.3): _Angle {Engine.Blits.Last ().GetFloat ("_Angle"):0.000}, centre ({centre.x}, {centre.y:0.0})");
		twirl.enabled = false;
		TwirlEffect plain = Scenes.Camera (null);
		Engine.Step (Frame);
		Console.WriteLine ($"    without a shader: enabled {plain.enabled}");
	}
}
