/*
 * Handles NGUI press events for three buttons and stores their state as PlayerPrefs strings. The
 * name of the GameObject this script is on picks the branch: Stop and Gas write btnPlay, and
 * btnMove toggles between Up and Down and swaps its sprite to match.
 */
using UnityEngine;

public class GamePlayerController : MonoBehaviour {

	private GameObject UpOBj,DownOBJ;
	// Use this for initialization
	void Start () 
	{
		 // The toggle is reset to Up at each scene start, so the btnMove branch finds a value it
		 // recognises.
		 PlayerPrefs.SetString("btnMove","Up");
	}

	  

	void Update () 
	{
    
	}



	void OnPress (bool isdown)
	{
		if(gameObject.name.CompareTo("Stop") == 0)
		{
			if(isdown){
				    PlayerPrefs.SetString("btnPlay","Stop");
					Debug.Log("stop,,,");
			}
		}
		
		
		
		
		else if (gameObject.name.CompareTo("btnMove") == 0){
			if(isdown){
				// Each press flips the stored value, and every button state gets the same sprite
				// name so the icon stays put on hover or press.
				if(PlayerPrefs.GetString("btnMove").CompareTo("Down") == 0 ){
					PlayerPrefs.SetString("btnMove","Up");
					transform.GetComponent<UISprite>().spriteName = "up"; 
					transform.GetComponent<UIButton>().normalSprite = "up";
					transform.GetComponent<UIButton>().hoverSprite = "up";
					transform.GetComponent<UIButton>().pressedSprite = "up";
					transform.GetComponent<UIButton>().disabledSprite = "up";
					
				}
				else if(PlayerPrefs.GetString("btnMove").CompareTo("Up") == 0 ){ 
					PlayerPrefs.SetString("btnMove","Down");
					transform.GetComponent<UISprite>().spriteName = "down";
					transform.GetComponent<UIButton>().normalSprite = "down";
					transform.GetComponent<UIButton>().hoverSprite = "down";
					transform.GetComponent<UIButton>().pressedSprite = "down";
					transform.GetComponent<UIButton>().disabledSprite = "down";
				}
					
			}
		}
		else if (gameObject.name.CompareTo("Gas") == 0 )
		{
			// Gas is held rather than latched: press writes Gas and release writes None, whereas
			// Stop writes only on press.
			if(isdown)
				PlayerPrefs.SetString("btnPlay","Gas");
			else
				PlayerPrefs.SetString("btnPlay","None");
		}

    }
}
