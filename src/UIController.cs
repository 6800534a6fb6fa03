/*
 * Holds the scene's HUD references, found lazily through a static accessor, and updates them: it
 * writes money counters, animates progress bars with coroutines and fades a full-screen image. The
 * bottom bar is driven by a single tracked coroutine, so ShowProgress, ShowProgressBar and
 * ResetProgressBar each cancel whatever animation the previous call started. NewProgressBar clones
 * the template bar instead, and each clone runs an untracked coroutine that destroys it when done.
 * Fades use real time, so they keep running while the game's time scale is changed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	private static UIController instance;
	public static UIController Instance
	{
		get
		{
			// The search repeats on every access while no UIController exists in the scene, and
			// then returns null.
			if( instance == null ) {
				instance = FindObjectOfType<UIController>();
			}
			return instance;
		}
	}

	public Text[] moneyCounters;
	public StatUpgrade[] statsUpgrades;
	public Image fadeScreen;
	public Image damageFader;

	public LayoutGroup progressBarsContainer;
	public StatBar templateProgressBar;
	public StatBar bottomProgressBar;

	public Text winMoneyText;

	public void SetMoney( int money )
	{
		// The number is converted once and the same string is written to every counter.
		string str = money.ToString();
		foreach( Text moneyCounter in moneyCounters )
		{
			moneyCounter.text = str;
		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// Several clones can animate at once, and none of the Show or Reset calls can stop them. Only
	/// the upper bound of targetValue is clamped; startValue is used as given.
	/// </summary>
	public void NewProgressBar( Sprite sprite, float startValue, float targetValue, float duration, bool ignoreTimeScale ) {

		StatBar newStatBar = Instantiate (templateProgressBar.gameObject).GetComponent<StatBar>();
		newStatBar.transform.parent = progressBarsContainer.transform;
		// Assigning the parent keeps the world transform, so the template's local scale is copied
		// back onto the clone afterwards.
		newStatBar.transform.localScale = templateProgressBar.transform.localScale;

		newStatBar.FillRaw (startValue);

		if (newStatBar.icon != null) {
			newStatBar.icon.sprite = sprite;
		}
		if( targetValue > 1 ) targetValue = 1;
		newStatBar.gameObject.SetActive (true);
		StartCoroutine (ProgressBarCoroutine (newStatBar, startValue, targetValue, duration, ignoreTimeScale));
	}

	Coroutine progressBarCoroutine;

	public void ShowProgress( Sprite sprite, float targetValue, float duration, bool ignoreTimeScale ) {

		if( progressBarCoroutine != null )
			StopCoroutine ( progressBarCoroutine );

		if( targetValue > 1 ) targetValue = 1;

		progressBarCoroutine = StartCoroutine (ProgressCoroutine (targetValue, duration, ignoreTimeScale));
	}



	/// <summary>
	/// Stopping the pending coroutine keeps it from later overwriting the value set here. The bar's
	/// visibility is left as it is.
	/// </summary>
	public void ResetProgressBar( Sprite sprite, float value ) {
		if( progressBarCoroutine != null )
			StopCoroutine ( progressBarCoroutine );
		bottomProgressBar.icon.sprite = sprite;
		bottomProgressBar.FillRaw (value);
	}

	public void ShowProgressBar( Sprite sprite, float startValue, float targetValue, float duration, bool ignoreTimeScale ) {

		if( progressBarCoroutine != null )
			StopCoroutine ( progressBarCoroutine );

		bottomProgressBar.FillRaw (startValue);
		bottomProgressBar.icon.sprite = sprite;

		if( targetValue > 1 ) targetValue = 1;

		progressBarCoroutine = StartCoroutine (ProgressBarCoroutine (bottomProgressBar, startValue, targetValue, duration, ignoreTimeScale));
	}


	/// <summary>
	/// The bar is held at a fixed fill for the duration and then hidden. When ignoreTimeScale is
	/// true, the code polls real time each frame because WaitForSeconds counts scaled time.
	/// </summary>
	IEnumerator ProgressCoroutine( float targetValue, float duration, bool ignoreTimeScale ) {

		float t = ignoreTimeScale == false ? Time.time : Time.realtimeSinceStartup;

		bottomProgressBar.gameObject.SetActive (true);
		bottomProgressBar.FillAmount = targetValue;

		if (ignoreTimeScale) {
			while (t + duration > Time.realtimeSinceStartup) { yield return 0; }
		} 
		else {
			yield return new WaitForSeconds (duration);
		}

		bottomProgressBar.gameObject.SetActive (false);
	}

	/// <summary>
	/// The fill is interpolated linearly. For example, with start 0.2, target 0.8 and duration 4,
	/// one second in gives timeProgress 0.25, a fill of 0.35 and a timer showing 3. A duration of 0
	/// skips the loop, so there is no division.
	/// </summary>
	IEnumerator ProgressBarCoroutine( StatBar targetBar, float startValue, float targetValue, float duration, bool ignoreTimeScale ) {

		float t = ignoreTimeScale == false ? Time.time : Time.realtimeSinceStartup;

		targetBar.gameObject.SetActive (true);

		while (t + duration > (ignoreTimeScale == false ? Time.time : Time.realtimeSinceStartup)) {

			float currentTime = ignoreTimeScale == false ? Time.time : Time.realtimeSinceStartup;

			float timeProgress = (currentTime-t)/duration;
			float progress = startValue + (targetValue - startValue) * timeProgress;

			targetBar.FillAmount = progress;

			if( targetBar.timer != null ) {
				targetBar.timer.text = ((int)(duration - timeProgress * duration)).ToString();
			}

			yield return 0;
		}

		// The last fill drawn is held on screen for one more second before the bar is hidden.
		while (t + duration + 1 > (ignoreTimeScale == false ? Time.time : Time.realtimeSinceStartup)) {
			yield return 0;
		}

		targetBar.gameObject.SetActive (false);
		// Bars made by NewProgressBar are not reused; only the bottom bar stays.
		if( targetBar != bottomProgressBar ) Destroy (targetBar.gameObject);
	}


	Coroutine fadeCoroutine;
	/// <summary>
	/// Stopping the old fade lets the new one start from whatever color the screen had reached.
	/// </summary>
	public void FadeTo (Color color, float duration) {
		if( fadeCoroutine != null )
			StopCoroutine ( fadeCoroutine );
		fadeCoroutine = StartCoroutine (FadeCoroutine (color, duration));
	}


	IEnumerator FadeCoroutine( Color color, float duration ) {

		Color originColor = fadeScreen.color;
		
		float t = Time.realtimeSinceStartup;
		while (t + duration > Time.realtimeSinceStartup) {

			float progress = (Time.realtimeSinceStartup - t)/duration;
			
			fadeScreen.color = Color.Lerp ( originColor, color, progress);
			
			yield return 0;
		}

		// The exact target color is set because the loop ends just short of progress 1.
		fadeScreen.color = color;
	}


}
