/*
 * Lets one finger turn this object around z like a wheel, and eases it back to its start rotation
 * when it is not held. A touch that begins inside a square of half-width radius (from the
 * CircleCollider2D) around the object's screen position is captured by fingerId. Each frame that
 * finger is inside, its position is compared with the previous one and whole speedRotate steps are
 * added or subtracted. Input is read only from Input.touches; the mouse handlers are empty.
 */
using UnityEngine;

public class Steering : MonoBehaviour {
	
	
	
	public Quaternion oldRotation ;
	public float radius;
	private bool bTouch = false;
	public Camera camera ;
	
	private Vector2 oldTouch;
	public bool reStartTouch = true;
	public float speedRotate = 10f  ;
	private int idTouch = 100;
	private float distanceChange;
	// Use this for initialization
	void Start () 
	{
		// Captured once, so the spring-back target is the rotation at scene start, not any later
		// turn.
		oldRotation = this.transform.rotation;
		radius = this.transform.GetComponent<CircleCollider2D>().radius;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!bTouch){
			// The slerp fraction is Time.deltaTime, so each frame closes a share of the remaining
			// angle and the return slows near oldRotation.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation,oldRotation,Time.deltaTime);
		}
		
		
		
		Touch[] touch = Input.touches;
		
		for(int i = 0 ; i < Input.touchCount; i++)
		{
			Touch t = touch[i];
			
			
			if(t.phase == TouchPhase.Began){
				if(!bTouch){
					float touchX = t.position.x,touchY = t.position.y;
					float objectX = camera.WorldToScreenPoint(this.transform.position).x;
					float objectY = camera.WorldToScreenPoint(this.transform.position).y;
					
					
					if(touchX > (objectX - radius) && touchX < (objectX + radius) && touchY > (objectY - radius) && touchY < (objectY + radius) ){
						bTouch = true;
						idTouch = t.fingerId; 
						oldTouch = t.position;
						Debug.Log("idTouch = " + idTouch);
						Debug.Log("possss : " + touchX.ToString()+ " --" + touchY.ToString()+ " .. . . ." + objectX.ToString()+ "--" + objectY.ToString());
					}
				}
			}


			// A finger that slides out of the square clears bTouch but keeps idTouch, so it is
			// still tested here and turns the wheel again if it comes back inside, while the
			// spring-back above also runs.
			if(idTouch != 100 && t.fingerId == idTouch){
				float touchX = t.position.x,touchY = t.position.y;
				float objectX = camera.WorldToScreenPoint(this.transform.position).x;
				float objectY = camera.WorldToScreenPoint(this.transform.position).y;
				if(touchX > (objectX - radius) && touchX < (objectX + radius) && touchY > (objectY - radius) && touchY < (objectY + radius) ){
					// Turns follow the drag's circular sense. Moving right above the centre or
					// left below it adds -speedRotate degrees on z; the opposite adds
					// +speedRotate. distanceChange keeps its default of 0, so any pixel of
					// movement counts.
					if(touchY > objectY ){
						
						if(touchX > oldTouch.x + distanceChange)
						{
							Debug.Log("Rotate ++++");
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,-1f * speedRotate); 
						}
						else if(touchX < oldTouch.x - distanceChange)
						{
							Debug.Log("Rotate ----");
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,1f * speedRotate); 
						}
					}
					else if(touchY < objectY )
					{
						if(touchX < oldTouch.x - distanceChange)
						{
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,-1f * speedRotate); 
							Debug.Log("Rotate +++");
						}
						else if(touchX > oldTouch.x + distanceChange)
						{
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,1f * speedRotate); 
							Debug.Log("Rotate ----");
						}
					}
					
					// This vertical test runs after the horizontal one, so one frame can add two
					// steps or cancel them. Right of centre, moving down adds -speedRotate and
					// moving up adds +speedRotate; no vertical change adds nothing. Example with
					// speedRotate 10: a drag toward the lower right, above and right of centre,
					// gets -10 from each test, -20 in total.
					if(touchX > objectX){
						if(touchY < oldTouch.y + distanceChange)
						{
							Debug.Log("Rotate ++++");
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,-1f * speedRotate); 
						}
						else if(touchY > oldTouch.y - distanceChange)
						{
							Debug.Log("Rotate ----");
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,1f * speedRotate); 
						}
					}
					else if(touchX < objectX )
					{
						if(touchY > oldTouch.y - distanceChange)
						{
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,-1f * speedRotate); 
							Debug.Log("Rotate +++");
						}
						else if(touchY < oldTouch.y + distanceChange)
						{
							this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(0,0,1f * speedRotate); 
							Debug.Log("Rotate ----");
						}
					}
					
					// oldTouch moves only while the finger is inside, so the next comparison is
					// against the last in-square position.
					oldTouch = t.position;
					
				}
				else{
					bTouch = false;
					reStartTouch = true;
				}
			}
			// Only the holding finger ending frees the wheel.
			if(t.fingerId == idTouch && (touch[i].phase == TouchPhase.Ended || touch[i].phase == TouchPhase.Canceled)) {
				reStartTouch = true;
				bTouch = false;
				idTouch = 100;
			}
		}
		
	}
	
	void OnMouseDown()
	{
	}
	void OnMouseUp()
	{
	}
}
