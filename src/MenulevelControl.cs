/*
 * Pages a horizontal level-select panel in fixed 2225-unit steps and hides the previous or next
 * button at either end. The panel's x is restored from the PlayerPrefs key position_menu in Start
 * and written back every frame, so the page shown last is the one shown when the scene loads
 * again. Escape loads scene index 0, and the back button loads the scene named menu.
 */
using UnityEngine;

public class MenulevelControl : MonoBehaviour {
	
	public UIButton back;
	public UIButton previous;
	public UIButton Next;
	
	public GameObject Panel_transform;
	
	private float posx;
	
	public float speedMove = 100f  ;
	
	// Use this for initialization
	void Start () 
	{
		// -42.9 is the fallback x when nothing has been saved; it is above -45, so previous starts
		// hidden.
		Panel_transform.gameObject.transform.localPosition = new Vector3(PlayerPrefs.GetFloat("position_menu",-42.9f),Panel_transform.gameObject.transform.localPosition.y,Panel_transform.gameObject.transform.localPosition.z);
		UIEventListener.Get(back.gameObject).onClick += back_event;
		UIEventListener.Get(previous.gameObject).onClick += previous_event;
		UIEventListener.Get(Next.gameObject).onClick += Next_event;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(0);
		}

		posx = Panel_transform.gameObject.transform.localPosition.x;
		PlayerPrefs.SetFloat("position_menu", posx);
		
		Debug.Log(Panel_transform.gameObject.transform.localPosition.x);
		
		// The two checks run in sequence and the second has the last word on Next. Example: three
		// Next presses from -42.9 give -42.9 - 6675 = -6717.9, which is below -6640, so Next is
		// hidden and previous shown.
		if(Panel_transform.gameObject.transform.localPosition.x > -45.0f)
		{
			previous.gameObject.SetActive(false);
			Next.gameObject.SetActive(true);
		}
		else
			previous.gameObject.SetActive(true);
		
		
		if(Panel_transform.gameObject.transform.localPosition.x < -6640.0f)
		{
			previous.gameObject.SetActive(true);
			Next.gameObject.SetActive(false);
		}
		else
			Next.gameObject.SetActive(true);
		

	}
	
	private void back_event(GameObject go)
	{
		Application.LoadLevel("menu");
	}
	
	private void previous_event(GameObject go)
	{
		Panel_transform.gameObject.transform.localPosition = new Vector3(Panel_transform.gameObject.transform.localPosition.x + 2225.0f,Panel_transform.gameObject.transform.localPosition.y,Panel_transform.gameObject.transform.localPosition.z);
	}
	
	private void Next_event(GameObject go)
	{
		Panel_transform.gameObject.transform.localPosition = new Vector3(Panel_transform.gameObject.transform.localPosition.x - 2225.0f,Panel_transform.gameObject.transform.localPosition.y,Panel_transform.gameObject.transform.localPosition.z);
	}
}
