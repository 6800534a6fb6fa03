/*
 * Tests the game's components in the stub engine. Each test builds its objects with Add, which
 * sets fields while the object is inactive so Awake sees them, then drives time with Frames, 0.1 s
 * a frame unless told otherwise, and checks the outcome.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one class, so the tests run one at a time, each in a new scene.
public class GameTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so this load runs before every test and kills
	/// each root object not kept.
	/// </summary>
	public GameTests () {
		SceneManager.LoadScene (0);
	}

	static T Add<T> (string name, Action<T> fill = null) where T : Component, new() {
		var go = new GameObject (name);
		go.SetActive (false);
		T component = go.AddComponent<T> ();
		fill?.Invoke (component);
		go.SetActive (true);
		return component;
	}

	static void Frames (int count, float deltaTime = 0.1f) {
		for (int i = 0; i < count; i++) Engine.Frame (deltaTime);
	}

	/// <summary>
	/// Unlike the example's bar, the three images here are not children of the bar.
	/// </summary>
	static StatBar Bar () => Add<StatBar> ("bar", s => {
		s.bar = Add<Image> ("fill");
		s.bar.rectTransform.sizeDelta = new Vector2 (200, 20);
		s.icon = Add<Image> ("icon");
		s.fader = Add<Image> ("fader");
	});

	[Fact]
	public void ArrayExtensions_PicksAndChilds () {
		// Repeated because the picks are random: two picks from three must always be distinct.
		for (int i = 0; i < 20; i++) {
			Assert.Equal (2, new [] { 1, 2, 3 }.RandomArray (2).Distinct ().Count ());
			Assert.Equal (2, new [] { 1, 2, 3 }.RandomArray (2, false).Distinct ().Count ());
		}
		Assert.Equal (new [] { 7, 7, 7 }, new [] { 7 }.RandomArray (3));
		Assert.False (new string [2].Contains<string> (null));
		Transform row = new GameObject ("row").transform;
		foreach (string name in new [] { "a", "b", "c" }) new GameObject (name).transform.parent = row;
		// Childs gives b and c, without a.
		Assert.Equal (new [] { "b", "c" }, row.Childs ().Select (t => t.name));
	}

	[Fact]
	public void PlayerTrigger_PutsEnteringObjectsInEachCheckersReach () {
		Ability mouth = Add<Ability> ("mouth");
		var player = Add<PlayerTriggerCollider> ("player", p => p.itemCheckers.Add (mouth));
		Collider apple = Add<SphereCollider> ("apple");
		player.gameObject.SendMessage ("OnTriggerEnter", apple);
		// A second enter of the same apple adds nothing.
		player.gameObject.SendMessage ("OnTriggerEnter", apple);
		Assert.Equal (new [] { apple.gameObject }, player.collidedObjects);
		Assert.Equal (new [] { apple.gameObject }, mouth.items);
		player.gameObject.SendMessage ("OnTriggerExit", apple);
		Assert.Empty (player.collidedObjects);
		Assert.Empty (mouth.items);
	}

	[Fact]
	public void SwipePanel_FollowsTheDragWithinItsBorders () {
		var panel = Add<LANRIDOR.SwipePanelLevel> ("panel", p => { p.speed = 5; p.leftBorderX = -300; });
		Input.mousePosition = new Vector3 (400, 0, 0);
		panel.SetActiveSwipe (true);
		Input.mousePosition = new Vector3 (200, 0, 0);
		Frames (1);
		// From 400 to 200 is a 200-pixel drag left; one frame moves the panel to -100.
		Assert.Equal (-100, panel.transform.position.x, 0.01f);
		Input.mousePosition = new Vector3 (-1000, 0, 0);
		Frames (20);
		Assert.Equal (-300, panel.transform.position.x);
		Input.mousePosition = new Vector3 (3000, 0, 0);
		Frames (20);
		// The right border is half the stub's fixed screen width of 800, that is 400.
		Assert.Equal (Screen.width / 2, panel.transform.position.x);
	}

	[Fact]
	public void WorldInit_SpawnsPersistentPrefabOnceAndGoesAfterItsFrame () {
		GameObject keep = new GameObject ("keep"), tree = new GameObject ("tree"), bird = new GameObject ("bird");
		WorldInit Init () => Add<WorldInit> ("init", w => {
			w.dontDestroyOnLoadPrefabs = new [] { keep };
			// The null entry spawns nothing: only one tree comes from each init.
			w.prefabs = new [] { tree, null };
			w.randomSpawn = new [] { bird };
		});
		WorldInit init = Init ();
		Init ();
		var spawned = UnityEngine.Object.FindObjectsOfType<Transform> ().Select (t => t.name).Where (n => n.EndsWith ("(Clone)"));
		// The persistent prefab spawns for the first init only; each init spawns a tree and one
		// bird from randomSpawn.
		Assert.Equal (new [] { "keep(Clone)", "tree(Clone)", "bird(Clone)", "tree(Clone)", "bird(Clone)" }, spawned);
		Frames (1);
		// The init removes itself after its frame, and the stub's == then reports null.
		Assert.True (init == null);
		SceneManager.LoadScene (0);
		// Of all the spawns only the persistent clone survives the load.
		Assert.Equal ("keep(Clone)", UnityEngine.Object.FindObjectOfType<Transform> ().name);
	}

	[Fact]
	public void Mission_TaskDonePaysShowsNextTaskAndCallsTheAd () {
		Text name = Add<Text> ("name"), progress = Add<Text> ("progress");
		Text [] counters = { Add<Text> ("money"), Add<Text> ("shop money") };
		Add<UIController> ("ui", u => u.moneyCounters = counters);
		Add<MissionManager> ("panel", m => { m.taskName = name; m.taskProgress = progress; });
		var game = Add<LANRIDOR.GameManager> ("game");
		var mission = Add<Mission> ("mission", m => { m.taskTypes = new [] { TaskType.Eat, TaskType.KillBoss }; m.difficulty = 2; });
		Frames (1);
		Assert.Equal (("Eat 1 times", "0/1"), (name.text, progress.text));
		// Progress of another type returns false and leaves the display unchanged.
		Assert.False (mission.currentTask.SetProgress (TaskType.KillPredator, 1));
		Assert.Equal ("0/1", progress.text);
		var output = new StringWriter ();
		// The stub ad placement prints to the console, so the output is captured to check it.
		Console.SetOut (output);
		Assert.True (mission.currentTask.SetProgress (TaskType.Eat, 1));
		Assert.Contains ("missionTrigger1", output.ToString ());
		// Finishing the task pays 50, shown on both money counters, and brings up the boss task.
		Assert.Equal (new [] { "50", "50" }, counters.Select (c => c.text));
		Assert.Equal (("Kill boss", "0/1"), (name.text, progress.text));
		mission.currentTask.SetProgress (TaskType.KillBoss, 1);
		// The boss task pays 50 more, 100 in all.
		Assert.Equal (100, game.money);
		Assert.Null (mission.currentTask);
		// Even at difficulty 0 a task needs a progress of 1.
		Assert.Equal (1, new Task (TaskType.KillPredator, 0).Activate ().neededProgress);
	}

	[Fact]
	public void Spray_SlowsAndHurtsSideZeroWithoutStacking () {
		var spray = Add<Spray> ("spray", s => s.audio = s.gameObject.AddComponent<AudioSource> ());
		Collider Animal (int side) => Add<SphereCollider> ("animal", c => {
			c.gameObject.AddComponent<Animal> ().side = side;
			c.gameObject.AddComponent<MoveAbility> ();
			c.gameObject.AddComponent<Health> ();
		});
		// Side 0 animals are the spray's targets; the wolf, side 1, is not.
		Collider deer = Animal (0), wolf = Animal (1), doe = Animal (0);
		Frames (1);
		spray.gameObject.SendMessage ("OnTriggerEnter", wolf);
		spray.gameObject.SendMessage ("OnTriggerEnter", deer);
		Frames (10);
		// Entering again while still sprayed doesn't stack: the deer stays at 0.5 speed instead of
		// going lower.
		spray.gameObject.SendMessage ("OnTriggerEnter", deer);
		Assert.Equal ((0.5f, 1f), (deer.GetComponent<MoveAbility> ().speedMultiplyer, wolf.GetComponent<MoveAbility> ().speedMultiplyer));
		Assert.True (spray.audio.isPlaying);
		// By 6.1 s the slow has worn off and the deer's health is about 39; the wolf keeps 100.
		Frames (51);
		Assert.Equal (1, deer.GetComponent<MoveAbility> ().speedMultiplyer);
		Assert.Equal (39, deer.GetComponent<Health> ().health, 1f);
		Assert.Equal (100, wolf.GetComponent<Health> ().health);
		spray.gameObject.SendMessage ("OnTriggerExit", deer);
		Assert.False (spray.audio.isPlaying);
		// A deer sprayed once stays at speed 1 when it enters again, while the fresh doe is
		// slowed.
		spray.gameObject.SendMessage ("OnTriggerEnter", deer);
		spray.gameObject.SendMessage ("OnTriggerEnter", doe);
		Assert.Equal ((1f, 0.5f), (deer.GetComponent<MoveAbility> ().speedMultiplyer, doe.GetComponent<MoveAbility> ().speedMultiplyer));
	}

	[Fact]
	public void StatBar_EasesWidthAndFlashesBelowAQuarter () {
		StatBar bar = Bar ();
		bar.FillAmount = 0.5f;
		Frames (1, 1 / 60f);
		// One frame at 1/60 s eases the width from 200 to 180, toward the target of 100.
		Assert.Equal (180, bar.bar.rectTransform.sizeDelta.x, 0.01f);
		Frames (100, 1 / 60f);
		Assert.Equal (100, bar.bar.rectTransform.sizeDelta.x, 0.01f);
		Assert.Equal (1, bar.fader.color.a);
		bar.FillAmount = 0.2f;
		Frames (2, 1 / 60f);
		// Below a quarter the fader's alpha is mid-flash, neither opaque nor clear.
		Assert.InRange (bar.fader.color.a, 0.1f, 0.9f);
		bar.FillAmount = 0.3f;
		Frames (1, 1 / 60f);
		Assert.Equal (1, bar.fader.color.a);
	}

	[Fact]
	public void ScrollView_StepsThroughItemsClampedAtBothEnds () {
		var content = new GameObject ("content").AddComponent<RectTransform> ();
		var items = new GameObject ("items").transform;
		items.parent = content;
		for (int i = 0; i < 12; i++) new GameObject ("item").transform.parent = items;
		var scroll = Add<ScrollViewHelper> ("scroll", h => h.gameObject.AddComponent<ScrollRect> ().content = content);
		Frames (1);
		// Each pair is the steps taken, right when positive, and the position after them; five
		// steps right clamp at 1, five left at 0.
		foreach (var (steps, position) in new [] { (1, 0.25f), (5, 1f), (-5, 0f) }) {
			for (int i = 0; i < Math.Abs (steps); i++) if (steps > 0) scroll.ScrollRight (); else scroll.ScrollLeft ();
			Frames (10);
			Assert.Equal (position, scroll.scrollRect.horizontalNormalizedPosition, 0.01f);
		}
	}

	[Fact]
	public void UIController_ProgressBarsAndFade () {
		StatBar template = Bar ();
		template.gameObject.SetActive (false);
		var ui = Add<UIController> ("ui", u => {
			u.templateProgressBar = template;
			u.bottomProgressBar = Bar ();
			u.progressBarsContainer = Add<LayoutGroup> ("bars");
			u.fadeScreen = Add<Image> ("fade");
		});
		StatBar bottom = ui.bottomProgressBar;
		ui.ShowProgressBar (null, 0.2f, 1, 4, false);
		Frames (10);
		// From 0.2 to 1 over 4 s, one second in: 0.2 + 0.8 × 1/4 = 0.4.
		Assert.Equal (0.4f, bottom.FillAmount, 0.01f);
		Frames (41);
		Assert.False (bottom.gameObject.activeSelf);
		ui.ShowProgress (null, 0.7f, 2, false);
		// ShowProgress sets the fill and shows the bar at once.
		Assert.Equal ((true, 0.7f), (bottom.gameObject.activeSelf, bottom.FillAmount));
		Frames (21);
		Assert.False (bottom.gameObject.activeSelf);
		ui.NewProgressBar (null, 0, 2, 2, true);
		StatBar extra = ui.progressBarsContainer.transform.GetChild (0).GetComponent<StatBar> ();
		Frames (10);
		Assert.Equal (0.5f, extra.FillAmount, 0.01f);
		Frames (21);
		// After its time the new bar is destroyed, and the stub's == gives null.
		Assert.True (extra == null);
		ui.ResetProgressBar (null, 0.3f);
		// A reset sets the width at once: 0.3 × 200 = 60.
		Assert.Equal (60, bottom.bar.rectTransform.sizeDelta.x, 0.01f);
		ui.FadeTo (new Color (0, 0, 0, 1), 1);
		Frames (5);
		Assert.Equal (0.5f, ui.fadeScreen.color.r, 0.01f);
		Frames (6);
		Assert.Equal (new Color (0, 0, 0, 1), ui.fadeScreen.color);
	}

	[Fact]
	public void WallFollow_StopsAtAWallBetweenOnly () {
		Transform head = new GameObject ("head").transform, target = new GameObject ("target").transform;
		target.position = new Vector3 (0, 0, -10);
		var follow = Add<WallMoveSmoothFollow> ("camera", c => { c.target = target; c.targetOrigin = head; c.spherecastRadius = 0.2f; c.layerMask = 1 << 8; });
		var wall = new GameObject ("wall") { layer = 8 };
		wall.AddComponent<SphereCollider> ().radius = 1;
		wall.transform.position = new Vector3 (0, 0, -5);
		Frames (60, 1 / 60f);
		// The cast from head at the origin toward the target meets the wall, radius 1 plus the
		// cast's 0.2, at 5 − 1.2 = 3.8, and the camera stops there.
		Assert.Equal ((-3.8f, "wall"), (MathF.Round (follow.transform.position.z, 2), follow.colHit.name));
		// Layer 0 is outside the mask, so the wall is no longer hit.
		wall.layer = 0;
		Frames (60, 1 / 60f);
		Assert.Equal (-10, follow.transform.position.z, 0.01f);
		Assert.Null (follow.colHit);
	}

	[Fact]
	public void SceneSwaper_LoadsTheNextSceneAndWraps () {
		SceneManager.sceneCountInBuildSettings = 2;
		foreach (int scene in new [] { 1, 0 }) {
			Add<SceneSwaper> ("swaper").NextScene ();
			// With two scenes the index goes to 1, then wraps to 0.
			Assert.Equal (scene, SceneManager.GetActiveScene ().buildIndex);
		}
	}
}
