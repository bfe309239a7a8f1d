/*
 * Counts down a level timer and shows the end-of-level screen when time runs out, the stop flag is
 * set, or a crash flag is set. Start ticks decreaseTimeRemaining once a second, and Update catches
 * the count reaching zero. OnGUI then picks the win, crash or time-up screen from restart and the
 * outcome flags.
 */
using UnityEngine;

public class timer : MonoBehaviour
{
	public GameObject Ads;
	public bool stop,crashed,restart;
	public GameObject player;
	public bool next_level_win,next_level_crash,time_up;
	public float sh, sw;
	public Texture2D nextlevel,restartlevel ,timeup;
	public GameObject Joystick,Car_Player;
	public UILabel remainingtime;
	public GameObject Menu_button,restart_button,background_all,background_popup,pause_button,BackgroundPause,BackgroundGameover,backgroundComplete;
	public int count;

	private float timeRemaining = 100;

	// Use this for initialization
	void Start ()
	{
		sh = Screen.height;
		sw = Screen.width;
		if (!stop) {
						// stop is only checked here, so the ticks never start if it is already
						// true.
						InvokeRepeating ("decreaseTimeRemaining", 1.0f, 1.0f);
				} 
	}
	void Update ()
	{
				// Stays true after zero, so these objects are re-activated every frame.
				if (timeRemaining <= 0) {
						restart = true;
						time_up = true;
						remainingtime.gameObject.SetActive(false);
						Menu_button.gameObject.SetActive(true);
						restart_button.gameObject.SetActive(true);
						background_all.gameObject.SetActive(true);
						BackgroundGameover.gameObject.SetActive(true);
						pause_button.gameObject.SetActive(false);
				}
		}
	void decreaseTimeRemaining ()
	{
		
		if (!stop) {
			
						if (timeRemaining > 0) {

							// Time passes only while an object tagged Player exists.
							if (GameObject.FindGameObjectWithTag ("Player") != null) {
					timeRemaining--;
									
							}
							remainingtime.text = (timeRemaining) + " ";
						
								} 
				}
				else if(stop) {
						remainingtime.text = string.Empty ;
						restart = true;
						next_level_win = true;

				}
	

				
		}
	public void show_ads(){
	// Instantiate names the copy "Ads(Clone)", so only one ad object exists at a time, and it is
	// destroyed after five seconds.
	if(GameObject.Find("Ads(Clone)")==null){
		Destroy( Instantiate (Ads), 5.0f);}	
	}
	void OnGUI ()
	{


			
		
		if (restart && next_level_win)
		{
			// For example, finishing level 3 with Playerlevel 3 saves 4, while finishing level 50
			// saves nothing.
			if(PlayerPrefs.GetInt("level_PlayOn",1)+1 > PlayerPrefs.GetInt ("Playerlevel",1) && PlayerPrefs.GetInt("level_PlayOn",1)+1<51){
				PlayerPrefs.SetInt("Playerlevel", PlayerPrefs.GetInt("level_PlayOn",1)+1);
				Debug.Log("level1 = "+PlayerPrefs.GetInt("Playerlevel",1));
				Debug.Log("level2 = "+(PlayerPrefs.GetInt("level_PlayOn",1)+1));
			}
		
			Joystick.gameObject.SetActive(false);
			Car_Player.gameObject.SetActive(false);
			Menu_button.gameObject.SetActive(true);
			restart_button.gameObject.SetActive(true);
			background_all.gameObject.SetActive(true);
			backgroundComplete.gameObject.SetActive(true);
			pause_button.gameObject.SetActive(false);
			remainingtime.gameObject.SetActive(false);
			
			
		

		}


		else if (restart && next_level_crash)
		{
			Joystick.gameObject.SetActive(false);
			Car_Player.gameObject.SetActive(false);
			// Pressing the button clears the flags, shows an ad and reloads the current scene.
			if (GUI.Button ( new Rect (0.3f * sw, 0.25f*sh, 0.4f * sw, 0.4f*sh), restartlevel)) {
				restart = false;
				crashed = false;
				show_ads();
				Application.LoadLevel (Application.loadedLevel);

			}
			
		
			
		}
		else if (restart && time_up)
		{
			Joystick.gameObject.SetActive(false);
			Car_Player.gameObject.SetActive(false);

		}
		
		
	}



}
