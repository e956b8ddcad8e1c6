/*
 * Drives the cover screen. Start initialises Chartboost, shows and caches an interstitial, loads
 * the saved volume switch into MainGame.isVolumeOff and sets the volume button sprite. Each frame
 * it rocks the object named Prisoner back and forth, and on Android handles Escape. The Press
 * methods load the game scene, show a timed placeholder label, open the more-apps page, or toggle
 * and save the volume switch.
 */
using UnityEngine;
using System.Collections;

public class Cover : MonoBehaviour {

	GameObject jumper;
	
	/// <summary>
	/// Grows at the same 3 degrees per second as the rotation; once it passes 2 the direction flips
	/// and it resets, so each swing lasts about 0.67 s.
	/// </summary>
	float angles;
	bool isMovingFront = true;
	bool isLeaderboardPressed;
	
	void Start () {
		Chartboost.CBBinding.init ();
		Chartboost.CBBinding.showInterstitial();
		Chartboost.CBBinding.cacheInterstitial();
		
		jumper = GameObject.Find ("Prisoner");
		MainGame.isVolumeOff = PlayerPrefs.GetInt ("Volume_SW");
		DisplayVolume ();
	}
	
	void Update () {
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				// If Chartboost reports it handled the back press, the app stays open; otherwise
				// it quits.
				if (Chartboost.CBBinding.onBackPressed())
					return;
				else
					Application.Quit();
			}
		}
		
		if (angles > 2) {
			isMovingFront = !isMovingFront;
			angles = 0;
		}
		
		if (isMovingFront)
			jumper.transform.Rotate (Vector3.back * 3 * Time.deltaTime, Space.World);
		else
			jumper.transform.Rotate (Vector3.forward * 3 * Time.deltaTime, Space.World);
		
		
		angles += 3 * Time.deltaTime;
	}
	
	void OnGUI () {
		if (isLeaderboardPressed) {
			GUIStyle tmp = GUI.skin.GetStyle ("Label");
			tmp.alignment = TextAnchor.MiddleCenter;
			// Integer division: a width of 480 gives 10, 640 gives 20, and widths under 320 give
			// 0.
			tmp.fontSize = 10 * (Screen.width / 320);
			tmp.fontStyle = FontStyle.Normal;
			tmp.normal.textColor = Color.yellow;			
			GUI.Label (new Rect(Screen.width * 0.5f - Screen.width * 0.3f, Screen.height * 0.6f, Screen.width * 0.6f, Screen.height * 0.2f), "Under Construction", tmp);
		}
	}
	
	void PressPlay () {
		Application.LoadLevel ("MainGame");
	}
	
	void PressLeaderboard () {
		StartCoroutine (ShowLeaderboard ());
	}
	
	IEnumerator ShowLeaderboard () {
		isLeaderboardPressed = true;
		yield return new WaitForSeconds (2.0f);
		isLeaderboardPressed = false;		
	}
	
	void PressMoreGames () {
		Chartboost.CBBinding.showMoreApps();
	}

	void PressVolume () {
		// Cycles 0, 1, 0; the new value is shown and then saved under Volume_SW.
		MainGame.isVolumeOff ++;
		if (MainGame.isVolumeOff > 1)
			MainGame.isVolumeOff = 0;
		
		DisplayVolume ();
		PlayerPrefs.SetInt ("Volume_SW", MainGame.isVolumeOff);
	}
	
	void DisplayVolume () {
		UISprite btn_volume = GameObject.Find ("btn_volume").GetComponent<UISprite> ();
		if (MainGame.isVolumeOff == 0)
			btn_volume.spriteName = "btn_volume_on";
		else
			btn_volume.spriteName = "btn_volume_off";
	}
}
