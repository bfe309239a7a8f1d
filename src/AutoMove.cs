/*
 * Moves this object up and down along its local y axis, inside a band whose half-height is half
 * the height of the parent's BoxCollider2D. Update recomputes the step size each frame from the
 * current height and publishes that height in the static posY. Move calls MoveUp, MoveDown and
 * AutoNormal from its touch handling.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour {
	
	public float maxDistance;
	public float speedMove;
	public static float posY;
	private Vector3 oldPos;
	
	// Use this for initialization
	void Start () {
		oldPos = this.transform.localPosition;
		maxDistance = this.transform.parent.GetComponent<BoxCollider2D>().size.y / 2;
	}
	
	/// <summary>
	/// max is the limit passed by the caller; a step is taken only if it keeps y at or under the
	/// smaller of max and maxDistance, and otherwise nothing moves.
	/// </summary>
	public void MoveUp(float max){
		if(max > maxDistance){
			if(this.transform.localPosition.y + speedMove <= maxDistance){
				this.transform.Translate (new Vector3 (0, speedMove, 0));
			}
		}
		else{	
			if(this.transform.localPosition.y + speedMove <= max){
				this.transform.Translate (new Vector3 (0, speedMove, 0));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {	
		posY = this.transform.localPosition.y;
		// The step grows toward the band edges: at y = 0 it is 0.003 * 1 / 2 = 0.0015, and at y =
		// ±maxDistance it is 0.003 * 2 / 2 = 0.003.
		speedMove = ( 0.003f * (1 + Mathf.Abs(posY) / maxDistance ) ) / 2;
		Debug.Log ("Speed .. . " + speedMove);
	}
	
	public void MoveDown(float max){
		if(max > maxDistance){
			if(this.transform.localPosition.y - speedMove >= -1 * maxDistance){
				this.transform.Translate (new Vector3 (0, -1 * speedMove,0));
			}
		}
		else{
			if(this.transform.localPosition.y - speedMove >= -1 * max){
				this.transform.Translate (new Vector3 (0, -1 * speedMove,0));
			}
		}
	}
	
	public void AutoNormal(){
		// The blend fraction is deltaTime * 10, so each frame covers a share of the remaining gap
		// to the start position, and the motion slows as pos nears it.
		this.transform.localPosition = Vector3.Lerp (this.transform.localPosition, oldPos, Time.deltaTime * 10);	
	}
	
	public void AutoMoveN(float distance){
		if(distance < maxDistance && distance > -1 * maxDistance){
			this.transform.localPosition = Vector3.Lerp (this.transform.localPosition, new Vector3(this.transform.localPosition.x,distance,this.transform.localPosition.z),Time.deltaTime * 2);
		}	
	}
}
