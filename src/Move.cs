/*
 * Turns touches on this object into vertical moves of its child named pos, through that child's
 * AutoMove. A finger that begins inside a square of half-width radius around the object's screen
 * position is captured by fingerId. While it stays inside, a touch above the centre calls MoveUp
 * and one below calls MoveDown, passing the vertical pixel offset. Lifting the finger or leaving
 * the square releases it; while nothing is held, AutoNormal pulls pos back toward its start each
 * frame.
 */
using UnityEngine;
using System;

public class Move : MonoBehaviour {
		
	public Camera camera ;
	public bool bTouch;
	private float radius;
	private int idTouch;
	private Vector2 oldTouch ;
	
	// Use this for initialization
	void Start () {
		// radius comes from the collider's height but is compared with screen-pixel positions, so
		// the hit square's half-width is that many pixels.
		radius = this.transform.GetComponent<BoxCollider2D>().size.y / 1.2f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!bTouch){
			this.transform.Find("pos").GetComponent<AutoMove>().AutoNormal();	
		}
		
		Touch[] touch = Input.touches;
		
		for(int i = 0 ; i < Input.touchCount; i++)
		{
			Touch to = touch[i];
			
			if(to.phase == TouchPhase.Began){
				if(!bTouch){
					float touchX = to.position.x,touchY = to.position.y;
					float objectX = camera.WorldToScreenPoint(this.transform.position).x;
					float objectY = camera.WorldToScreenPoint(this.transform.position).y;
					
					Debug.Log("possss : " + touchX.ToString()+ " --" + touchY.ToString()+ " .. . . ." + objectX.ToString()+ "--" + objectY.ToString() + "darius .. . . " + radius.ToString());
					
					if(touchX > (objectX - radius) && touchX < (objectX + radius) && touchY > (objectY - radius) && touchY < (objectY + radius) ){
						bTouch = true;
						idTouch = to.fingerId; 
						oldTouch = to.position;
					}
				}
			}		
			
			if(to.fingerId == idTouch && bTouch){
				float touchX = to.position.x,touchY = to.position.y;
				float objectX = camera.WorldToScreenPoint(this.transform.position).x;
				float objectY = camera.WorldToScreenPoint(this.transform.position).y;
				
				if(to.phase == TouchPhase.Ended ||  to.phase == TouchPhase.Canceled ){
					bTouch = false;
					// 100 means no finger is captured; the hit test below requires idTouch != 100,
					// so a finger that has just ended falls into the else branch, which clears the
					// same state.
					idTouch = 100;
					oldTouch = new Vector2(0,0);
				}
					
				if(touchX > (objectX - radius) && touchX < (objectX + radius) && touchY > (objectY - radius) && touchY < (objectY + radius) && idTouch != 100){
					
					// d is the pixel distance of the finger from the centre and becomes the max
					// limit for AutoMove's step.
					float d = System.Math.Abs(touchY - objectY);
					
					if(touchY > objectY){
						this.transform.Find("pos").GetComponent<AutoMove>( ).MoveUp (d);
						Debug.Log ("move up. .. .");
						oldTouch = to.position;
					}
					else if(touchY < objectY){
						Debug.Log ("move down. .. .");
						this.transform.Find("pos").GetComponent<AutoMove>( ).MoveDown(d);
						oldTouch = to.position;
					}

				}
				else{
					bTouch = false;
					Debug.Log("touch false");
					idTouch = 100;
					oldTouch = new Vector2(0,0);
				}
			}
		}
		
	}
}
