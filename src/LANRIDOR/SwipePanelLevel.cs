/*
 * Drags the object sideways after the pointer while swiping is on, easing x toward the drag offset
 * and clamping it between leftBorderX and half the screen width.
 */
using UnityEngine;

namespace LANRIDOR{
public class SwipePanelLevel : MonoBehaviour {

	public bool isOn;
	public float speed=1;
	public float leftBorderX;
		Transform tr;
		RectTransform rtr;
		Vector3 target, targetStart, posStart, posDelta;
		float px;

		void Awake(){
			tr = GetComponent<Transform>();
			rtr = GetComponent<RectTransform>();
		}
		
		public void SetActiveSwipe(bool b){
			isOn=b;
			if(isOn){
				// Drag baseline: Update offsets posStart by the pointer's x movement since this
				// point.
				targetStart = Input.mousePosition;
				posStart = tr.position;
				px = tr.position.x;
			}
		}


		void Update () {
			if(isOn){

				target = posStart + new Vector3((Input.mousePosition-targetStart).x,0,0);
				px = Mathf.Lerp(px,target.x,Time.deltaTime*speed);
				tr.position = new Vector3(px,tr.position.y,tr.position.z);
				// Resetting px along with the position keeps the next Lerp from starting past the
				// border.
				if(leftBorderX>tr.position.x){
					tr.position = new Vector3(leftBorderX,tr.position.y,tr.position.z);
					px = leftBorderX;
				}else
					if(tr.position.x>Screen.width/2){
						tr.position = new Vector3(Screen.width/2,tr.position.y,tr.position.z);
						px = Screen.width/2;
					}



			}
		}
	}
}
