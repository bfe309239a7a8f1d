using UnityEngine;

public class PlayerManagementStar : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// The body is empty, so collisions cause no response.
	/// </summary>
	void OnCollisionEnter(Collision collision) 
	{	
	}
}
