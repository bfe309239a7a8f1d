/*
 * Runs the in-game overlay: Start wires pause, back, resume, both restart buttons and an OK popup
 * to NGUI click events, and each handler shows one set of panels and hides another. Pausing hides
 * the player, joystick and countdown and sets Time.timeScale to 0; resuming restores them and sets
 * it to 1. Time.timeScale is global and survives scene loads, so the restart and back handlers
 * also set it to 1. Escape chooses a handler from the current state.
 */
using UnityEngine;

public class UIGameControl : MonoBehaviour {
	public UIButton pause;
	public UIButton back;
	public UIButton Resumebt;
	public UIButton restart;
	public UIButton restartfromPause;
	public UIButton OK;
	
	public GameObject BackgroundBlack;
	public GameObject BackgroundPopUp;
	public GameObject BackgroundPause;
	public GameObject BackgroundGameover;
	public GameObject backgroundComplete;
	public GameObject countdouwntime;
	public GameObject joystick;
	public GameObject player;
	
	public UILabel timeReq;
	
	
	// Use this for initialization
	void Start () {
	UIEventListener.Get(pause.gameObject).onClick +=pause_event;
	UIEventListener.Get(back.gameObject).onClick +=back_event;
	UIEventListener.Get(Resumebt.gameObject).onClick +=resume_event;
	UIEventListener.Get(restart.gameObject).onClick +=restart_event;
	UIEventListener.Get(restartfromPause.gameObject).onClick +=restartfromPause_event;
	UIEventListener.Get(OK.gameObject).onClick +=ok_event;
	

	}
	
	// Update is called once per frame
	void Update () {		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Order matters: a zero time scale means the pause menu is up, so Escape resumes;
			// otherwise an open OK popup or completion panel leads to Menu3, and in normal play
			// Escape pauses.
			if(Time.timeScale == 0){
				// The handlers ignore their GameObject argument, so null is passed when they are
				// called directly.
				resume_event(null);	
			}
			else if(OK.gameObject.activeSelf){
				Application.LoadLevel("Menu3");	
			}
			else if(backgroundComplete.activeSelf){
				Application.LoadLevel("Menu3");	
			}
			else{
				pause_event(null);
			}
		}
	}
	private void restartfromPause_event(GameObject go)
	{
		Application.LoadLevel(Application.loadedLevel);
	    Time.timeScale = 1;
		
	}
	
	private void ok_event(GameObject go)
	{
		// Closes the popup and every panel and brings back the play controls, leaving
		// Time.timeScale unchanged.
		pause.gameObject.SetActive(true);
		countdouwntime.gameObject.SetActive(true);
		player.gameObject.SetActive(true);
		joystick.gameObject.SetActive(true);
		pause.gameObject.SetActive(true);
		BackgroundPopUp.gameObject.SetActive(false);
		backgroundComplete.gameObject.SetActive(false);
		BackgroundPause.gameObject.SetActive(false);
		BackgroundGameover.gameObject.SetActive(false);
		OK.gameObject.SetActive(false);
		timeReq.gameObject.SetActive(false);
		BackgroundBlack.gameObject.SetActive(false);
	}
	
	private void restart_event(GameObject go)
	{
		// These visibility changes act on the current scene's objects, which the reload below
		// replaces.
		BackgroundPopUp.gameObject.SetActive(true);
		OK.gameObject.SetActive(true);
		timeReq.gameObject.SetActive(true);
		restart.gameObject.SetActive(false);
		back.gameObject.SetActive(false);
		BackgroundPopUp.gameObject.SetActive(false);
		backgroundComplete.gameObject.SetActive(false);
		BackgroundPause.gameObject.SetActive(false);
		BackgroundGameover.gameObject.SetActive(false);
		BackgroundBlack.gameObject.SetActive(false);
		pause.gameObject.SetActive(true);
		countdouwntime.gameObject.SetActive(true);
		
		
		
		Application.LoadLevel(Application.loadedLevel);	
		Time.timeScale = 1;
	}
	
	private void pause_event(GameObject go)
	{	
		player.gameObject.SetActive(false);
		pause.gameObject.SetActive(false);
		countdouwntime.gameObject.SetActive(false);
		joystick.gameObject.SetActive(false);
		back.gameObject.SetActive(true);
		Resumebt.gameObject.SetActive(true);
		BackgroundBlack.gameObject.SetActive(true);
		BackgroundPause.gameObject.SetActive(true);
		restartfromPause.gameObject.SetActive(true);
		
		Screen.lockCursor = false;
		// Update still runs with a zero time scale, which is what lets Escape be seen while
		// paused; movement scaled by Time.deltaTime stops.
		Time.timeScale = 0;   
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
	}
	
	private void back_event(GameObject go)
	{
		// Reset before loading, so Menu3 does not start frozen after a pause.
		Time.timeScale = 1;
		Application.LoadLevel("Menu3");
	}
	
	private void resume_event(GameObject go)
	{
		Resumebt.gameObject.SetActive(false);
		back.gameObject.SetActive(false);
		Resumebt.gameObject.SetActive(false);
		BackgroundPopUp.gameObject.SetActive(false);
		BackgroundBlack.gameObject.SetActive(false);
		BackgroundPause.gameObject.SetActive(false);
		backgroundComplete.gameObject.SetActive(false);
		BackgroundGameover.gameObject.SetActive(false);
		restartfromPause.gameObject.SetActive(false);
		pause.gameObject.SetActive(true);
		countdouwntime.gameObject.SetActive(true);
		joystick.gameObject.SetActive(true);
		player.gameObject.SetActive(true);
		Time.timeScale = 1;
	}
	
	
}
