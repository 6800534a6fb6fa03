/*
 * A UI bar whose width eases toward FillAmount times a stored full width, and which pulses an
 * optional fader overlay while the fill stays below a quarter. Setting FillAmount is what can
 * start the pulse; Update only moves the width.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {
	public Image bar;
	public Image icon;
	public Image fader;
	public Text timer;
	public float startTime;
	public float endTime;

	Coroutine faderCoroutine;

	float fillAmount = 1;
	public Vector2 originSize;
	public float FillAmount {
		get {
			return fillAmount;
		}

		set {
			fillAmount = value;
			CheckState ();
		}
	}
	void Awake () {
		// A zero originSize means none was set, so the bar's current width becomes the full-width
		// reference.
		if(originSize.x == 0 && originSize.y == 0) {
			originSize = bar.rectTransform.sizeDelta;
		}

		if (timer != null) {
			startTime = Time.time;
		}
	}

	void OnValidate() {
		originSize = bar.rectTransform.sizeDelta;
	}

	void Update () {
		Vector2 sizedelta = bar.rectTransform.sizeDelta;
		// Unscaled time keeps the easing running while timeScale is zero. At 60 fps each frame
		// closes 20% of the gap, so a width of 100 heading to 50 becomes 90.
		sizedelta.x = Mathf.Lerp (sizedelta.x, fillAmount * originSize.x, Time.unscaledDeltaTime * 12);
		bar.rectTransform.sizeDelta = sizedelta;
	}

	/// <summary>
	/// Jumps the width at once, but the next Update still eases it back toward fillAmount.
	/// </summary>
	public void FillRaw(float fillValue) {
		Vector2 sizedelta = bar.rectTransform.sizeDelta;
		sizedelta.x = fillValue * originSize.x;
		bar.rectTransform.sizeDelta = sizedelta;
	}

	void CheckState () {
		if (fader != null && gameObject.activeInHierarchy && fillAmount < 0.25f && faderCoroutine == null) {
			faderCoroutine = StartCoroutine (FaderCoroutine (Color.white));
		}
	}

	IEnumerator FaderCoroutine (Color fadeColor) {
		Color color = fadeColor;
		color.a = 0;
		// Alpha starts at 0, so the first pass only fades in, over about an eighth of a second;
		// later passes fade out and back in. The overlay is left fully opaque once the fill rises.
		while (fillAmount < 0.25f) {
			while (fillAmount < 0.25f && color.a > 0f) {
				color.a -= Time.deltaTime * 8;
				fader.color = color;
				yield return 0;
			}
			while (fillAmount < 0.25f && color.a < 1f) {
				color.a += Time.deltaTime * 8;
				fader.color = color;
				yield return 0;
			}
			color.a = 1;
			fader.color = color;
		}
		color.a = 1;
		fader.color = color;
	}
}
