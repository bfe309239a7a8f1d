using UnityEngine;

public class mainscreen : MonoBehaviour {
	public float sw, sh;
	public Texture2D bgimg;
	public Texture btnimg;
	// Use this for initialization
	void Start () {

		sw = Screen.width;
		sh = Screen.height;


	
	}
	void OnGUI () {
		GUI.DrawTexture (new Rect (0 * sw, 0f * sh, sw, sh), bgimg);
		// The button is 30% of the screen each way. On 1280x720 it is 384x216 with its corner at
		// (256,216).
		if (GUI.Button (new Rect (0.2f * sw, 0.3f * sh, 0.3f * sw, 0.3f * sh), btnimg)) {
			Application.LoadLevel("Menu2");
	}


			
	}

	// Update is called once per frame
	void Update () {
	
	}
}
