// Plays the engine's part: one scene of the game's objects, filled as the scene would fill them (created
// inactive, filled, activated), driven with Engine.Frame; prints a line for each job.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Creates the object inactive so AddComponent doesn't wake the component yet; after fill sets its
// fields, SetActive (true) sends Awake, which then sees them. Start follows on the next
// Engine.Frame.
T Add<T> (string name, Action<T> fill = null) where T : Component, new() {
	var go = new GameObject (name);
	go.SetActive (false);
	T component = go.AddComponent<T> ();
	fill?.Invoke (component);
	go.SetActive (true);
	return component;
}
// At the default 0.1 s a frame, Frames (10) advances Time.time by one second.
void Frames (int count, float deltaTime = 0.1f) {
	for (int i = 0; i < count; i++) Engine.Frame (deltaTime);
}
string Names (IEnumerable<Object> objects) => string.Join (" ", objects.Select (o => o.name));
string Join<V> (IEnumerable<V> values) => string.Join (" ", values.Select (v => $"{v:0.##}"));
StatBar Bar (string name) => Add<StatBar> (name, s => {
	// Parented inside fill, each part sits under the still inactive bar and wakes with it.
	Image Part (string part) => Add<Image> (part, i => i.transform.parent = s.transform);
	(s.bar, s.icon, s.fader) = (Part ("fill"), Part ("icon"), Part ("fader"));
	// This is the full width: the tests ease a fill of 0.5 to 100 and reset 0.3 to 60.
	s.bar.rectTransform.sizeDelta = new Vector2 (200, 20);
});

int[] numbers = { 1, 2, 3, 4, 5 };
Transform row = new GameObject ("row").transform;
foreach (string item in new [] { "a", "b", "c" }) new GameObject (item).transform.parent = row;
// The tests expect distinct items from RandomArray (3), and Childs to give b c.
Console.WriteLine ($"1. ArrayExtensions: item {numbers.RandomItem ()}; 3 distinct {Join (numbers.RandomArray (3))}; 7 with repeats {Join (numbers.RandomArray (7, true))}; Childs of a b c: {Names (row.Childs ())}");

Ability mouth = Add<Ability> ("mouth");
var player = Add<PlayerTriggerCollider> ("player", p => p.itemCheckers.Add (mouth));
string Reach () => $"[{Names (player.collidedObjects)}] reach [{Names (mouth.items)}]";
Collider apple = Add<SphereCollider> ("apple"), stone = Add<SphereCollider> ("stone");
player.gameObject.SendMessage ("OnTriggerEnter", apple);
player.gameObject.SendMessage ("OnTriggerEnter", stone);
// Reach reads the live lists, so the state with both inside is taken before apple leaves.
string entered = Reach ();
player.gameObject.SendMessage ("OnTriggerExit", apple);
Console.WriteLine ($"2. PlayerTriggerCollider: apple, stone enter {entered}; apple leaves {Reach ()}");

var panel = Add<LANRIDOR.SwipePanelLevel> ("panel", p => { p.speed = 5; p.leftBorderX = -300; });
Input.mousePosition = new Vector3 (400, 0, 0);
panel.SetActiveSwipe (true);
var xs = new List<float> ();
foreach (float mouseX in new [] { 200, 200, 200, -2000, 3000 }) {
	Input.mousePosition = new Vector3 (mouseX, 0, 0);
	// One frame per step at 200 shows the easing; 30 frames let the far positions settle at the
	// borders, which the tests put at -300 and at Screen.width / 2 = 400.
	Frames (mouseX == 200 ? 1 : 30);
	xs.Add (panel.transform.position.x);
}
panel.SetActiveSwipe (false);
Console.WriteLine ($"3. SwipePanelLevel: drag 200 left, x {Join (xs.Take (3))}; far left {xs [3]}, far right {xs [4]}");

GameObject tree = new GameObject ("tree"), music = new GameObject ("music");
GameObject[] birds = { new GameObject ("sparrow"), new GameObject ("crow") };
// Called twice; the tests expect the first init to spawn the music, a tree and a bird, and the
// second only a tree and a bird.
WorldInit Init () => Add<WorldInit> ("init", w => (w.prefabs, w.dontDestroyOnLoadPrefabs, w.randomSpawn) = (new [] { tree }, new [] { music }, birds));
WorldInit init = Init ();
Init ();
// Destroy only queues the object until the frame ends, so init still exists here; after the frame
// the stub's == makes it equal null.
bool before = init != null;
Frames (1);
Console.WriteLine ($"4. WorldInit: two inits spawned {Names (Object.FindObjectsOfType<Transform> ().Where (t => t.name.EndsWith ("(Clone)")))}; init there {before}, after a frame {init != null}");

Text taskName = Add<Text> ("task"), taskProgress = Add<Text> ("progress");
Text[] counters = { Add<Text> ("money"), Add<Text> ("shop money") };
Add<MissionManager> ("mission panel", m => (m.taskName, m.taskProgress) = (taskName, taskProgress));
var game = Add<LANRIDOR.GameManager> ("game manager");
StatBar template = Bar ("template bar");
template.gameObject.SetActive (false);
var ui = Add<UIController> ("ui", u => {
	u.moneyCounters = counters;
	u.fadeScreen = Add<Image> ("fade screen");
	u.progressBarsContainer = Add<LayoutGroup> ("bars");
	u.templateProgressBar = template;
	u.bottomProgressBar = Bar ("bottom bar");
});
// The next frame's Start activates the Eat task and shows it through MissionManager, which
// FindObjectOfType finds only while it is active.
var mission = Add<Mission> ("mission", m => (m.taskTypes, m.difficulty) = (new [] { TaskType.Eat, TaskType.KillBoss }, 4));
Frames (1);
string Shown () => $"'{taskName.text}' {taskProgress.text}";
string first = Shown ();
Task eat = mission.currentTask;
eat.SetProgress (TaskType.Eat, 1);
string once = Shown ();
while (mission.currentTask == eat) eat.SetProgress (TaskType.Eat, 1);
// The loop above ends once completion moves the mission on; the tests expect that to pay 50 into
// both counters and print the ad line for missionTrigger1.
string next = $"money {game.money} on the counters {Join (counters.Select (c => c.text))}, next {Shown ()}";
mission.currentTask.SetProgress (TaskType.KillBoss, 1);
// After the last task NextTask leaves currentTask null, printed as none.
Console.WriteLine ($"5. Mission: {first}; ate once: {once}; eaten enough: {next}; boss killed: money {game.money}, task {mission.currentTask?.name ?? "none"}");

var spray = Add<Spray> ("spray", s => s.audio = s.gameObject.AddComponent<AudioSource> ());
// Side stays 0, the side the tests show slowed; Health's Awake sets it to 100.
var deer = Add<Animal> ("deer", a => {
	a.gameObject.AddComponent<MoveAbility> ();
	a.gameObject.AddComponent<Health> ();
	a.gameObject.AddComponent<SphereCollider> ();
});
Frames (1);
spray.gameObject.SendMessage ("OnTriggerEnter", deer.GetComponent<Collider> ());
var speeds = new List<float> ();
var healths = new List<float> ();
// The increment runs Frames (10) after each sample, so samples fall at 0 to 5 s; the tests expect
// speed 0.5 while sprayed, then 1 and about 39 health by 6.1 s.
for (int second = 0; second < 6; second++, Frames (10)) {
	speeds.Add (deer.GetAbility<MoveAbility> ().speedMultiplyer);
	healths.Add (deer.GetAbility<Health> ().health);
}
// Read before exit, since leaving the trigger stops the sound.
bool playing = spray.audio.isPlaying;
spray.gameObject.SendMessage ("OnTriggerExit", deer.GetComponent<Collider> ());
Console.WriteLine ($"6. Spray: deer of side 0 in, each second speed {Join (speeds)}, health {Join (healths)}, sound {playing}; out: sound {spray.audio.isPlaying}");

StatBar health = Bar ("health");
var widths = new List<float> ();
var alphas = new List<float> ();
for (int i = 0; i < 8; i++) {
	// 0.2 is below the quarter under which the tests expect the fader's alpha to flash.
	health.FillAmount = i < 4 ? 0.5f : 0.2f;
	Frames (1, 1 / 30f);
	widths.Add (health.bar.rectTransform.sizeDelta.x);
	alphas.Add (health.fader.color.a);
}
Console.WriteLine ($"7. StatBar: fill 0.5 then 0.2 of 200, width {Join (widths)}, fader alpha {Join (alphas)}");

var content = new GameObject ("content").AddComponent<RectTransform> ();
var items = new GameObject ("items").transform;
items.parent = content;
for (int i = 0; i < 12; i++) new GameObject ("item").transform.parent = items;
var scroll = Add<ScrollViewHelper> ("scroll", h => h.gameObject.AddComponent<ScrollRect> ().content = content);
Frames (1);
var positions = new List<float> ();
// Each position is stored in the increment, after ten frames of easing; the tests expect 0.25 a
// step, clamped at 1 and 0.
for (int i = 0; i < 6; i++, positions.Add (scroll.scrollRect.horizontalNormalizedPosition)) {
	if (i < 5) scroll.ScrollRight (); else scroll.ScrollLeft ();
	Frames (10);
}
Console.WriteLine ($"8. ScrollViewHelper: {scroll.totalItems} items, 3 a step, right x5 then left: {Join (positions)}");

ui.SetMoney (1234);
Console.WriteLine ($"9. UIController.SetMoney (1234): counters {Join (counters.Select (c => c.text))}");

StatBar bottom = ui.bottomProgressBar;
var log = new List<string> ();
void Step (string what, int frames, StatBar bar) {
	Frames (frames);
	// A destroyed bar equals null through the stub's ==; an inactive one reads hidden.
	log.Add ($"{what} {bar.FillAmount:0.##}{(bar == null ? " destroyed" : bar.gameObject.activeSelf ? "" : " hidden")}");
}
// From 0.2 to 1 over 4 s: after 1 s the fill is 0.2 + 0.8 × 1/4 = 0.4.
ui.ShowProgressBar (null, 0.2f, 1, 4, false);
Step ("ShowProgressBar 0.2 to 1 in 4 s: at 1 s", 10, bottom);
Step ("5.1 s", 41, bottom);
ui.ShowProgress (null, 0.7f, 2, false);
// Zero frames: ShowProgress sets 0.7 and shows the bar at once.
Step ("ShowProgress 0.7 for 2 s:", 0, bottom);
Step ("2.1 s", 21, bottom);
ui.NewProgressBar (null, 0, 1, 2, true);
StatBar extra = ui.progressBarsContainer.transform.GetChild (0).GetComponent<StatBar> ();
Step ($"NewProgressBar {extra.name} 0 to 1 in 2 s: at 1 s", 10, extra);
Step ("3.1 s", 21, extra);
ui.ResetProgressBar (null, 0.3f);
Console.WriteLine ($"10. UIController progress bars: {string.Join (", ", log)}; ResetProgressBar 0.3: width {bottom.bar.rectTransform.sizeDelta.x:0.##}");

// Graphic colors start white, so red runs from 1 to 0 and reads 0.5 halfway.
ui.FadeTo (new Color (0, 0, 0, 1), 1);
Frames (5);
float half = ui.fadeScreen.color.r;
Frames (6);
Console.WriteLine ($"11. UIController.FadeTo black in 1 s from white: red {half:0.##} at 0.5 s, black {ui.fadeScreen.color == new Color (0, 0, 0, 1)} at 1.1 s");

Transform head = new GameObject ("head").transform, target = new GameObject ("target").transform;
target.position = new Vector3 (0, 0, -10);
// The mask 1 << 8 admits layer 8 only.
var follow = Add<WallMoveSmoothFollow> ("camera", c => (c.target, c.targetOrigin, c.spherecastRadius, c.layerMask) = (target, head, 0.2f, 1 << 8));
Frames (60, 1 / 60f);
float free = follow.transform.position.z;
var wall = new GameObject ("wall") { layer = 8 };
wall.AddComponent<SphereCollider> ().radius = 1;
// Cast from head at the origin toward z -10, the 0.2 sphere meets the radius-1 wall at 5 − 1.2 =
// 3.8, where the tests expect the camera to stop.
wall.transform.position = new Vector3 (0, 0, -5);
Frames (60, 1 / 60f);
Console.WriteLine ($"12. WallMoveSmoothFollow: target at z -10, camera at z {free:0.##}; wall at z -5: camera at z {follow.transform.position.z:0.##}, hit {follow.colHit.name}");

SceneManager.sceneCountInBuildSettings = 3;
var scenes = new List<int> { 0 };
// A new swaper is needed each pass, as loading kills every root object not kept; the tests show
// the index wrapping to 0 after the last scene.
for (int i = 0; i < 3; i++, scenes.Add (SceneManager.GetActiveScene ().buildIndex)) Add<SceneSwaper> ("swaper").NextScene ();
// Only objects kept by DontDestroyOnLoad, like the music clone from step 4, survive.
Console.WriteLine ($"13. SceneSwaper: of 3 scenes, {string.Join (" -> ", scenes)}; kept: {Names (Object.FindObjectsOfType<Transform> ())}");
