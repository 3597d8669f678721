/*
 * Tests drive a Unity-style game through a test engine: the constructor resets the engine and
 * points saved progress at a fresh temp file, scene helpers build the screens, and Engine.Step or
 * Steps advances time before the test checks object state, sprite names, log lines and the active
 * scene. Helpers build 50-entry progress arrays, click buttons directly and open the level-select
 * screen. Parallel runs are disabled for the assembly because every test goes through the same
 * static engine and the static singleton instances such as User.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from an empty scene and its own saved-progress file, and drives the game
// through the example's scene set-up: frames, clicks and the end of a drag.
public class JobTests
{
	/// <summary>
	/// One sixtieth of a second, so Steps(60, Frame) advances one second of game time, which is the
	/// respawn delay the dying test checks.
	/// </summary>
	const float Frame = 1f / 60;
	/// <summary>
	/// xUnit builds a new class instance for each test, so each test gets its own temp file for
	/// saved progress.
	/// </summary>
	readonly string m_Prefs = Path.GetTempFileName ();

	/// <summary>
	/// The singleton that holds clearance, stars and the selected level; tests write it before
	/// opening a scene and read it back afterwards.
	/// </summary>
	static UserBaseInfoControl User { get { return ControlsBase<UserBaseInfoControl>.Instance; } }

	/// <summary>
	/// Runs before every test: clears engine state, then sets this test's prefs file and a 1280 by
	/// 720 camera source, which the twirl test later swaps for a negative-height one.
	/// </summary>
	public JobTests ()
	{
		Engine.Reset ();
		Engine.PrefsPath = m_Prefs;
		Engine.Source = new RenderTexture (1280, 720);
	}

	/// <summary>
	/// Calls the Button's click handler directly with an empty pointer event, so asserts written
	/// straight after a click, as in the level-loading test, run with no frame step in between.
	/// </summary>
	static void Click (GameObject button) { button.GetComponent<Button> ().OnPointerClick (new PointerEventData ()); }

	/// <summary>
	/// Returns one entry per level, all zero except the given pairs; for example Levels((9, 1),
	/// (18, 1)) sets only indexes 9 and 18 to 1. An index of 50 or more throws
	/// IndexOutOfRangeException.
	/// </summary>
	static int[] Levels (params (int level, int value)[] set)
	{
		int[] levels = new int[50];
		foreach (var (level, value) in set) {
			levels [level] = value;
		}
		return levels;
	}

	/// <summary>
	/// Builds the game scene with its point at (-3, 0), opens level select and advances one frame
	/// before the test inspects the view.
	/// </summary>
	static LevelView OpenLevelSelect ()
	{
		Scenes.Game (new Vector2 (-3, 0));
		LevelView view = Scenes.LevelSelect ();
		Engine.Step (Frame);
		return view;
	}

	/// <summary>
	/// The scroll content whose localPosition.x the centring asserts read and the drag test writes
	/// directly.
	/// </summary>
	static Transform Content (LevelView view) { return view.m_Chapter.Find ("Viewport").Find ("Content"); }

	/// <summary>
	/// Sprite name of the item's own Image, or of the named child's Image when child is given.
	/// </summary>
	static string Sprite (GameObject item, string child = null)
	{
		return (child == null ? item.transform : item.transform.Find (child)).GetComponent<Image> ().sprite.name;
	}

	[Fact]
	public void OpeningLevelSelectMarksChaptersByTheLevelBeforeAndCountsTheirStars ()
	{
		// Each chapter's neighbours in the arrays hold the other value, so an index off by one shows.
		User.setClearance (Levels ((9, 1), (18, 1), (20, 1), (29, 1), (38, 1), (40, 1)));
		// Per chapter of ten levels the stars add up to 1+1=2, 2+2=4, 3+3=6, 1+1=2 and 2+2=4,
		// which the num texts below expect.
		User.setLevelStar (Levels ((0, 1), (9, 1), (10, 2), (19, 2), (20, 3), (29, 3), (30, 1), (39, 1), (40, 2), (49, 2)));
		LevelView view = OpenLevelSelect ();

		// Opening the screen is expected to log this ad line once the first frame has run.
		Assert.Contains ("ad 4 shown", Engine.Logged);
		// Chapters one to four start at levels 10, 20, 30 and 40; the level before each is 9
		// (cleared), 19 (not), 29 (cleared) and 39 (not), giving ms, s, ms, s.
		Assert.Equal (new[] { "ms", "s", "ms", "s" }, view.m_ChapterItem.Skip (1).Select (c => Sprite (c, "star")));
		Transform second = view.m_ChapterItem [1].transform.Find ("star"), third = view.m_ChapterItem [2].transform.Find ("star");
		Assert.True (second.Find ("num").gameObject.activeSelf && second.Find ("progress").gameObject.activeSelf);
		Assert.False (third.Find ("num").gameObject.activeSelf || third.Find ("progress").gameObject.activeSelf);
		// Each total is out of 30, ten levels of three stars, so the third chapter's 6 stars give
		// the fill of 6/30 = 0.2 checked next.
		Assert.Equal (new[] { "2/30", "4/30", "6/30", "2/30", "4/30" }, view.m_ChapterItem.Select (c => c.transform.Find ("star").Find ("num").GetComponent<Text> ().text));
		Assert.Equal (0.2f, view.m_ChapterItem [2].transform.Find ("star").Find ("progress").GetComponent<Image> ().fillAmount, 4);
	}

	[Fact]
	public void TappingAnotherChapterScrollsToItAndRedrawsTheGrid ()
	{
		// Level 19 cleared unlocks level 20, and level 20 cleared with two stars unlocks level 21
		// while leaving 22 locked.
		User.setClearance (Levels ((19, 1), (20, 1)));
		User.setLevelStar (Levels ((20, 2)));
		LevelView view = OpenLevelSelect ();
		Click (view.m_ChapterItem [2]);
		Engine.Steps (40, Frame);

		// The same content position the drag test reaches when the third card is nearest.
		Assert.Equal (-250, Content (view).localPosition.x, 3);
		// Levels 20 and 21 are open and show h1; level 22, whose previous level is not cleared,
		// shows h2.
		Assert.Equal (new[] { "h1", "h1", "h2" }, view.m_LevelItem.Take (3).Select (i => Sprite (i)));
		// Level 20 has two stars, so the first two star images are x and only the third is x-01.
		Assert.Equal (new[] { "x", "x", "x-01" }, new[] { "star_1", "star_2", "star_3" }.Select (s => Sprite (view.m_LevelItem [0], s)));
		Assert.Equal (new[] { "s01", "s02" }, view.m_LevelLine.Take (2).Select (l => Sprite (l)));

		// Tapped after a chapter whose first level is locked, chapter one shows its first level again.
		Click (view.m_ChapterItem [3]);
		// Level 30 in chapter four is locked because 29 is not cleared; switching back must reset
		// the first tile to h1 with its number and stars shown.
		Click (view.m_ChapterItem [0]);
		Assert.Equal ("h1", Sprite (view.m_LevelItem [0]));
		Assert.All (new[] { "num", "star_1", "star_2", "star_3" }, c => Assert.True (view.m_LevelItem [0].transform.Find (c).gameObject.activeSelf));
	}

	[Fact]
	public void TappingTheCentredCardOpensItsGridAndASecondTapMovesNothing ()
	{
		LevelView view = OpenLevelSelect ();
		// The second pass taps the already open card and expects the same layout, so nothing has
		// moved.
		for (int tap = 0; tap < 2; tap++) {
			Click (view.m_ChapterItem [0]);
			Engine.Steps (40, Frame);

			Assert.Equal ("关卡", view.m_Title.text);
			Assert.False (view.m_Chapter.GetComponent<ScrollRect> ().horizontal);
			Assert.Equal (350, view.m_Chapter.localPosition.y, 3);
			Assert.Equal (500, view.m_Level.localPosition.y, 3);
			Assert.Equal (-205, view.m_ChapterItem [0].transform.localPosition.y, 3);
			Assert.All (view.m_ChapterItem.Skip (1), c => Assert.Equal (95, c.transform.localPosition.y, 3));
			Assert.All (view.m_ChapterItem.Skip (1), c => Assert.False (c.GetComponent<Button> ().interactable));
		}
	}

	[Fact]
	public void EndingADragCentresTheNearestCardWhichATapThenOpens ()
	{
		LevelView view = OpenLevelSelect ();
		// Drags the content well to each side, then sends only the end of the drag; after 40
		// frames it must have settled on a card.
		Content (view).localPosition = new Vector3 (900, 0);
		view.m_Chapter.GetComponent<ScrollRectCenter> ().OnEndDrag (new PointerEventData ());
		Engine.Steps (40, Frame);
		Assert.Equal (500, Content (view).localPosition.x, 3);

		Content (view).localPosition = new Vector3 (-200, 0);
		view.m_Chapter.GetComponent<ScrollRectCenter> ().OnEndDrag (new PointerEventData ());
		Engine.Steps (40, Frame);
		Assert.Equal (-250, Content (view).localPosition.x, 3);
		// No frame step follows this click: the third card is already centred, so the tap opens
		// its grid at once.
		Click (view.m_ChapterItem [2]);
		Assert.Equal ("关卡", view.m_Title.text);
	}

	[Fact]
	public void BackClosesTheGridThenTheScreen ()
	{
		LevelView view = OpenLevelSelect ();
		GameObject back = view.transform.Find ("back").gameObject;
		Click (view.m_ChapterItem [0]);
		// The first back closes the grid at once (title and horizontal scrolling return), cards
		// settle within 40 frames and the panels move back after 30 more.
		Engine.Steps (10, Frame);
		Click (back);
		Assert.Equal ("章节", view.m_Title.text);
		Assert.True (view.m_Chapter.GetComponent<ScrollRect> ().horizontal);
		Engine.Steps (40, Frame);
		Assert.All (view.m_ChapterItem, c => Assert.Equal (-205, c.transform.localPosition.y, 3));
		Engine.Steps (30, Frame);

		Assert.Equal (0, view.m_Chapter.localPosition.y, 3);
		Assert.Equal (0, view.m_Level.localPosition.y, 3);
		Assert.All (view.m_ChapterItem, c => Assert.Equal (-205, c.transform.localPosition.y));
		Assert.All (view.m_ChapterItem, c => Assert.True (c.GetComponent<Button> ().interactable));
		Click (back);
		Engine.Step (Frame);
		// A second back with one frame step ends the screen; the comparison uses Unity's
		// overloaded equality, which treats a destroyed object as null.
		Assert.True (view == null);
	}

	[Fact]
	public void PickingALevelLoadsItOnlyWhenTheLevelBeforeIsCleared ()
	{
		// Only level 12 is cleared, so apart from level 0, which opens with nothing cleared, index
		// 13 is the only playable level.
		User.setClearance (Levels ((12, 1)));
		LevelView view = OpenLevelSelect ();
		Click (view.m_LevelItem [1]);
		// Index 1 needs level 0 cleared, so no scene is loaded and the name stays null.
		Assert.Null (SceneManager.GetActiveScene ().name);
		Click (view.m_LevelItem [0]);
		Assert.Equal ("Level 1", SceneManager.GetActiveScene ().name);

		Click (view.m_ChapterItem [1]);
		// Index 14 needs 13 cleared and stays shut; index 13 loads, and scene names count from
		// one, giving Level 14.
		Click (view.m_LevelItem [4]);
		Assert.Equal ("Level 1", SceneManager.GetActiveScene ().name);
		Click (view.m_LevelItem [3]);
		Assert.Equal ("Level 14", SceneManager.GetActiveScene ().name);
		Engine.PrefsPath = m_Prefs;
		Assert.Equal (13, User.getSelectLevel ());
	}

	[Fact]
	public void FinishingALevelClearsItKeepsTheBestStarsAndLoadsTheNextAfterARestart ()
	{
		// Clearing level 3 makes index 4 playable; it is played with 2, 3 and then 1 stars.
		User.setClearance (Levels ((3, 1)));
		GameView game = Scenes.Game (new Vector2 (-3, 0));
		int[] played = { 2, 3, 1 };
		foreach (int stars in played) {
			game.SelectLevel (4);
			for (int i = 0; i < stars; i++) {
				game.AddStar ();
			}
			game.NextLevel ();
		}
		Assert.Equal ("Level 6", SceneManager.GetActiveScene ().name);
		Assert.Contains ("ad 2 shown", Engine.Logged);

		Engine.PrefsPath = m_Prefs;
		Assert.Equal (Levels ((3, 1), (4, 1)), User.getClearance ());
		// Only the best of the three runs, 3 stars, is kept, while the selected level moves on to
		// 5, shown as Level 6.
		Assert.Equal (Levels ((4, 3)), User.getLevelStar ());
		Assert.Equal (5, User.getSelectLevel ());
	}

	[Fact]
	public void FinishingTheLastLevelGoesToMainViewAndEndsTheGameView ()
	{
		// Index 49 is the last of the 50 levels, so finishing it leads to MainView and leaves its
		// clearance at 0.
		User.setSelectLevel (49);
		GameView game = Scenes.Game (new Vector2 (-3, 0));
		game.NextLevel ();
		Engine.Step (Frame);

		Assert.Equal ("MainView", SceneManager.GetActiveScene ().name);
		Assert.True (game == null);
		Assert.Equal (0, User.getClearance () [49]);
	}

	[Fact]
	public void DyingBurstsThePlayerOnceAndRespawnsItAfterASecond ()
	{
		GameView game = Scenes.Game (new Vector2 (-3, 0));
		int listened = 0;
		game.addGameOverEvent (() => listened++);
		Transform level = Scenes.Level (new Vector2 (2, 0));
		Player player = ViewBase<Player>.Instance;
		int vibrations = ControlsBase<AndroidControl>.Instance.m_Vibrations;
		// Called twice in a row, game over must still show one ad and vibrate once.
		game.GameOver ();
		game.GameOver ();
		Engine.Step (Frame);

		Assert.Single (Engine.Logged, "ad 3 shown");
		Assert.Equal (vibrations + 1, ControlsBase<AndroidControl>.Instance.m_Vibrations);
		GameObject[] corpses = Engine.Objects.Where (o => o.name.StartsWith ("Corpse_0")).ToArray ();
		// The burst leaves ten Corpse_0 pieces under the level at the level's x of 2, and the old
		// player is destroyed.
		Assert.Equal (10, corpses.Length);
		Assert.All (corpses, c => Assert.True (c.transform.parent == level && c.transform.position.x == 2));
		Assert.True (player == null);

		// One second later a new player appears under the level at the game's point (-3, 0), and
		// the listener has run exactly once.
		Engine.Steps (60, Frame);
		Player respawned = ViewBase<Player>.Instance;
		Assert.True (respawned && respawned.transform.parent == level);
		Assert.Equal ((-3f, 0f), (respawned.transform.position.x, respawned.transform.position.y));
		Assert.Equal (1, listened);
		Assert.False (game.m_IsGameOver);
	}

	[Fact]
	public void DyingWithVibrationSavedOffDoesNotVibrate ()
	{
		// Vibration saved as 0 must leave the vibration count unchanged on game over.
		PlayerPrefs.SetInt ("Vibration", 0);
		GameView game = Scenes.Game (new Vector2 (-3, 0));
		Scenes.Level (new Vector2 (2, 0));
		int vibrations = ControlsBase<AndroidControl>.Instance.m_Vibrations;
		game.GameOver ();
		Assert.Equal (vibrations, ControlsBase<AndroidControl>.Instance.m_Vibrations);
	}

	[Fact]
	public void EnemyWaitsForPlayThenWalksAnimatesAndTurnsAtWallsAndSpikes ()
	{
		Scenes.Game (new Vector2 (-3, 0));
		Enemy enemy = Scenes.Enemy (0, 3);
		// Spiked collider to the enemy's left, used as a turning point.
		new GameObject ("spikes", typeof (BoxCollider2D)) { tag = "spiked" }.transform.position = new Vector3 (-2.05f, 0);
		Engine.Steps (5, Frame);
		Assert.Equal (0, enemy.transform.position.x);

		enemy.Play ();
		Engine.Steps (10, Frame);
		// One unit in ten frames of 1/60 s is a speed of 6 units a second; by 20 frames the enemy
		// has turned, with scale x -1.
		Assert.Equal (1, enemy.transform.position.x, 3);
		Assert.Equal ("walk_1", enemy.GetComponent<SpriteRenderer> ().sprite.name);
		Engine.Steps (10, Frame);
		Assert.Equal (-1, enemy.transform.localScale.x);
		Assert.Equal (2, enemy.transform.position.x, 3);
		Engine.Steps (35, Frame);
		Assert.Equal (1, enemy.transform.localScale.x);
		// After 35 more frames it has turned again, facing right with scale 1, at -0.7.
		Assert.Equal (-0.7f, enemy.transform.position.x, 3);
	}

	[Fact]
	public void EnemyTouchingThePlayerRunsGameOverAndThenGoesBackToItsStart ()
	{
		GameView game = Scenes.Game (new Vector2 (-5, 0));
		Scenes.Level (new Vector2 (2, 0));
		Enemy enemy = Scenes.Enemy (0, 6);
		Engine.Step (Frame);
		enemy.Play ();
		Engine.Steps (11, Frame);
		Assert.True (game.m_IsGameOver);

		Engine.Steps (70, Frame);
		// After game over the enemy returns to 0 facing right, and five frames later has not moved
		// until Play is called again.
		Assert.Equal ((0f, 1f), (enemy.transform.position.x, enemy.transform.localScale.x));
		Engine.Steps (5, Frame);
		Assert.Equal (0, enemy.transform.position.x);
	}

	[Fact]
	public void LoadingFillsThenPopsTheDialogOnceAndCloses ()
	{
		LoadingView loading = Scenes.Loading ();
		Engine.Steps (60, Frame);
		// One second of loading fills 0.24 of the bar; 300 more frames open one Collect dialog and
		// destroy the loading view.
		Assert.Equal (0.24f, loading.m_Fill.fillAmount, 3);

		Engine.Steps (300, Frame);
		Assert.Single (Engine.Objects, o => o.name == "Collect(Clone)");
		Assert.True (loading == null);
	}

	[Fact]
	public void TwirlPassesAngleCentreAndRadiusAndMirrorsThemForAFlippedSource ()
	{
		TwirlEffect twirl = Scenes.Camera (new Shader ());
		twirl.center = new Vector2 (0.5f, 0.3f);
		twirl.radius = new Vector2 (0.3f, 0.4f);
		Engine.Step (Frame);
		Material material = Engine.Blits.Single ();
		// 0.8727 radians is 50 degrees, matching the sine of 50 degrees expected at [1, 0] of the
		// rotation matrix.
		Assert.Equal (0.8727f, material.GetFloat ("_Angle"), 4);
		Assert.Equal ((0.5f, 0.3f, 0.3f, 0.4f), (material.GetVector ("_CenterRadius").x, material.GetVector ("_CenterRadius").y, material.GetVector ("_CenterRadius").z, material.GetVector ("_CenterRadius").w));
		Assert.Equal (System.Math.Sin (50 * System.Math.PI / 180), material.GetMatrix ("_RotationMatrix") [1, 0], 4);

		// A negative source height counts as flipped: the angle is negated and the centre's y
		// mirrored, 1 - 0.3 = 0.7, on the same material.
		Engine.Source = new RenderTexture (1280, -720);
		Engine.Step (Frame);
		Assert.Equal (-0.8727f, material.GetFloat ("_Angle"), 4);
		Assert.Equal (0.7f, material.GetVector ("_CenterRadius").y, 4);
	}

	[Fact]
	public void TwirlWithoutAUsableShaderSwitchesItselfOff ()
	{
		TwirlEffect none = Scenes.Camera (null);
		TwirlEffect unsupported = Scenes.Camera (new Shader { isSupported = false });
		Engine.Step (Frame);
		// A null shader and an unsupported one both leave the effect disabled with no blit.
		Assert.False (none.enabled || unsupported.enabled);
		Assert.Empty (Engine.Blits);
	}
}
