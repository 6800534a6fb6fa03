/*
 * Pages a ScrollRect sideways by itemsPerScroll items, counting items at Start and easing the
 * normalized position toward a clamped target in a coroutine that each new step restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewHelper : MonoBehaviour {

	public int itemsPerScroll = 3;
	public bool contentIsChild = true;
	public ScrollRect scrollRect;
	public int totalItems;
	float scrollTarget;

	Coroutine moveScrollCoroutine;

	void Start () {
		
		if(scrollRect == null)
			scrollRect = GetComponent<ScrollRect>();

		if(contentIsChild)
			totalItems = scrollRect.content.GetChild(0).childCount;
		else
			totalItems = scrollRect.content.childCount;

		scrollTarget = scrollRect.horizontalNormalizedPosition;
	}

	public void ScrollRight(){

		// Each step is a share of the normalized range, so 3 of 12 items moves the target by 0.25.
		scrollTarget += (float)itemsPerScroll/totalItems;
		if(scrollTarget>1){
			scrollTarget = 1f;
		}
		MoveScroll();
	}

	public void ScrollLeft(){
		
		scrollTarget -= (float)itemsPerScroll/totalItems;
		if(scrollTarget<0){
			scrollTarget = 0f;
		}
		MoveScroll();
	}

	void MoveScroll(){

		// Stopping the previous ease keeps two coroutines from lerping toward different targets.
		if(moveScrollCoroutine!=null){
			StopCoroutine(moveScrollCoroutine);
		}
		moveScrollCoroutine = StartCoroutine(MoveScrollCoroutine());

	}

	IEnumerator MoveScrollCoroutine() {

		float distance = Mathf.Infinity;
		// Each frame halves the gap, and the loop ends once it is within 0.01 of the target.
		while(scrollRect.horizontalNormalizedPosition != scrollTarget && distance>0.01f) {
			scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition,
				scrollTarget, 0.5f);
			distance = Mathf.Abs(scrollTarget - scrollRect.horizontalNormalizedPosition);
			yield return 0;
		}
	}
}
