/*
 * Runs each vault and the cycle between vaults. Update grows the pole while the button is held and
 * on release starts Rotate1, which swings the pole and then the jumper on it. Collider scripts
 * report results by writing the static state, which the coroutines and Update poll. State 5 makes
 * Update start PrepareNewWall, which scrolls to the next wall; 8 or more starts GameOver.
 * PressReplay changes background and rebuilds the start through InitialSetting.
 */
using UnityEngine;
using System.Collections;

public class MainGame : MonoBehaviour {

	public static bool isGameOver = false;
	
	public GameObject jumper;
	public GameObject resultUI;
	public GameObject manualUI;
	
	public AudioClip failed;
	public AudioClip success;
	
	/// <summary>
	/// Minimum gap to the next wall, indexed by the current wall's depth minus 6; depths are 6 to
	/// 10.
	/// </summary>
	int[] wall2Scope = new int[5] {14, 16, 19, 22, 26};
	
	Texture2D[] bgs = new Texture2D[3];
	
	GameObject bg;
	GameObject eagle;
	
	/// <summary>
	/// Tag number (1 to 3) of the target wall; the WALL tags rotate so the wall behind, the target
	/// and the new wall stay distinct.
	/// </summary>
	int wallTagNum = 2;
	
	public static bool poleLengthened;
	
	GameObject pole;
	GameObject poleM;
	
	Texture2D jumperFront;
	Texture2D jumperBack;
	Texture2D jumperFall;
	
	public static int bgIdx;
	
	public static int isVolumeOff = 0;
	
	int score;
	int bestScore;
	int gameCnt;
	
	/// <summary>
	/// isNewAttempt allows input; isPoleReleased blocks further growth after release until
	/// PrepareNewWall or InitialSetting clears it.
	/// </summary>
	bool isNewAttempt = true;
	bool isPoleReleased;
	bool isLeaderboardPressed;
	
	public static int state; // 0 : nothing, 2 : good, 3 : stuck wall2, 4 : stuck wallTop, 5 : good, 8 : fail ground, 9 : fail other
	
	void Start () {
		bestScore = PlayerPrefs.GetInt ("BestScore");
		
		jumperFront = Resources.Load ("Textures/man_1") as Texture2D;
		jumperBack = Resources.Load ("Textures/man_5") as Texture2D;
		jumperFall = Resources.Load ("Textures/man_9") as Texture2D;
		
		bgs[0] = Resources.Load ("Textures/bg_a_11") as Texture2D;
		bgs[1] = Resources.Load ("Textures/bg_a_21") as Texture2D;
		bgs[2] = Resources.Load ("Textures/bg_a_31") as Texture2D;
		
		bg = GameObject.Find ("bg");
		
		pole = GameObject.Find ("Pole");
		poleM = GameObject.Find ("poleM");
		
		eagle = GameObject.Find ("Eagle");
		
		isGameOver = false;
	}
	
	void Update () {
		if (isNewAttempt) {
			// Per frame, not per second: each held frame adds 0.17 to the middle segment's y scale
			// and raises it 0.17.
			if (Input.GetMouseButton (0) && !isPoleReleased) {
				state = 0;
				if (score == 0)
					manualUI.SetActive (false);
				
				Vector3 scale = poleM.transform.localScale;
				Vector3 pos = poleM.transform.position;
				scale.y += 0.17f;
				poleM.transform.localScale = scale;
				pos.y += 0.17f;
				poleM.transform.position = pos;
			}
			else if (Input.GetMouseButtonUp (0) && !isPoleReleased) {
				isPoleReleased = true;
				StartCoroutine (Rotate1 ());
			}
		}
		else {
			if (state == 5) {
				state = 0; // reset state variable
				StartCoroutine (PrepareNewWall ());
			}
		}
		
		// 8 and 9 are failures; state is copied then cleared so GameOver starts once with its
		// mode.
		if (state >= 8) {
			int tmpState = state; // backup state
			state = 0; // reset state variable
			StartCoroutine (GameOver (tmpState));
		}
	}
	
	void OnGUI () {
		if (isLeaderboardPressed) {
			GUIStyle tmp = GUI.skin.GetStyle ("Label");
			tmp.alignment = TextAnchor.MiddleCenter;
			tmp.fontSize = 10 * (Screen.width / 320);
			tmp.fontStyle = FontStyle.Normal;
			tmp.normal.textColor = Color.yellow;			
			GUI.Label (new Rect(Screen.width * 0.5f - Screen.width * 0.3f, Screen.height * 0.6f, Screen.width * 0.6f, Screen.height * 0.2f), "Under Construction", tmp);
		}
	}
	
	/// <summary>
	/// Phase 1 swings the pole clockwise at 170 degrees per second until the pole (2) or jumper (8)
	/// hits ground; a wall hit (3 or 4) becomes failure 9. A pole of scale 2 or less fails at once
	/// and is parented to the jumper.
	/// </summary>
	IEnumerator Rotate1 () {
		yield return new WaitForSeconds (0.3f);
		
		if (poleM.transform.localScale.y > 2.0f) {
			while (true) {
				if (state == 2 || state == 8)				
					break;
				else if (state == 3 || state == 4) {
					state = 9;
					break;
				}
				
				pole.transform.Rotate (Vector3.back * 170 * Time.deltaTime, Space.World);
				
				yield return 0;
			}
		}
		else {
			state = 9;
			pole.transform.parent = jumper.transform;
		}
		
		// Phase 2: the pole is turned 180 degrees and shifted 2 × its length along the new angle
		// (length 3 moves it 6 units), then the jumper is parented to it and rides the swing.
		if (state == 2) {
			Vector3 angles = pole.transform.localEulerAngles;
			angles.z -= 180;
			pole.transform.localEulerAngles = angles;
			float length = GameObject.Find ("poleM").transform.localScale.y;
			Vector3 pos = pole.transform.position;
			float posX = pos.x + 2 * length * Mathf.Cos ((90 - angles.z) * 3.141592f / 180);
			float posY = pos.y - 2 * length * Mathf.Sin ((90 - angles.z) * 3.141592f / 180);
			
			pole.transform.position = new Vector3 (posX, posY, 0);
			
			jumper.transform.parent = pole.transform;
			
			while (true) {
				if (state == 5) {
					isNewAttempt = false;
					score ++;
					break;
				}
				else if (state == 3 || state == 4 || state == 8) {
					isNewAttempt = false;
					state = 9;
					break;
				}
				
				// For a rotation about z alone, quaternion z is minus sin of half the clockwise
				// angle, so this window is about 81 to 89 degrees; stopping here leaves state 2,
				// which becomes ground failure 8.
				if (pole.transform.rotation.z < -0.65f && pole.transform.rotation.z > -0.7f) {
					break;
				}
				
				pole.transform.Rotate (Vector3.back * 170 * Time.deltaTime, Space.World);

				// The same mapping puts this window near 6 to 11 degrees; each frame inside it
				// shows the back texture, nudges the jumper 0.2 right and tilts it 70 degrees.
				if (pole.transform.rotation.z > -0.1f && pole.transform.rotation.z < -0.05f) {
					jumper.transform.renderer.material.mainTexture = jumperBack;
					Vector3 tmpPos = jumper.transform.position;
					tmpPos.x += 0.2f;
					jumper.transform.position = tmpPos;
					jumper.transform.rotation = Quaternion.Euler (0, 0, 70);
				}
				
				yield return 0;
			}
			
			if (state == 2)
				state = 8;
		}
	}
	
	IEnumerator PrepareNewWall () {
		if (isVolumeOff == 0)
			audio.PlayOneShot (success);
		
		yield return new WaitForSeconds (0.3f);
		
		int baseNum;
		
		if (wallTagNum == 1)
			baseNum = 3;
		else
			baseNum = wallTagNum - 1;
		
		GameObject baseWall = GameObject.FindGameObjectWithTag ("WALL" + baseNum);
		
		Destroy (pole);
		
		jumper.transform.parent = null;
		
		GameObject wall = GameObject.FindGameObjectWithTag ("WALL" + wallTagNum);

		Vector3 wallPos = wall.transform.position;
		
		Vector3 jumperPos = jumper.transform.position;
		jumperPos.x = wallPos.x;
		jumper.transform.position = jumperPos;
			
		// The cast binds before the multiply, so y = -7.6 truncates to -7 and gives depth 7.
		int height = (int) wall.transform.position.y * -1;

		jumper.transform.rotation = Quaternion.identity;
		jumper.transform.renderer.material.mainTexture = jumperFront;
		
		int wallNum = Random.Range (1, 4);
		int height2 = Random.Range (6, 11);

		GameObject newWall = Instantiate (Resources.Load ("Prefabs/wall" + wallNum)) as GameObject;
		
		// Depth 8 gives Random.Range(19, 23), so the new wall lands 19 to 22 units ahead; deeper
		// walls get wider gaps.
		newWall.transform.position = new Vector3 (wallPos.x + Random.Range (wall2Scope[height - 6], wall2Scope[height - 6] + (height - 6 + 2)), -height2, 0);
		
		wallTagNum ++;
		
		if (wallTagNum > 3)
			wallTagNum = 1;
		
		newWall.transform.tag = "WALL" + wallTagNum;
		
		jumper.transform.parent = wall.transform;
		
		// Scrolls all three walls left at 24 units per second, with the jumper parented to the
		// reached wall, until it sits at x ≤ -15.
		while (true) {
			if (wall.transform.position.x <= -15)
				break;
			
			baseWall.transform.Translate (Vector3.left * 24 * Time.deltaTime, Space.World);
			wall.transform.Translate (Vector3.left * 24 * Time.deltaTime, Space.World);
			newWall.transform.Translate (Vector3.left * 24 * Time.deltaTime, Space.World);
			
			yield return 0;
		}
		
		Destroy (baseWall);
		
		jumper.transform.parent = null;
		
		// Stands the jumper 7.05 above the wall's centre, shifted right by half its scale beyond 1
		// (scale 3 shifts 1); the pole goes 0.1 higher and 0.5 further right.
		wallPos = wall.transform.position;
		wallPos.y += 7.05f;
		Vector3 wallScale = wall.transform.localScale;
		float deltaX = (wallScale.x - 1) * 0.5f;
		wallPos.x += deltaX;
		
		jumper.transform.position = wallPos;
		
		pole = Instantiate (Resources.Load ("Prefabs/Pole")) as GameObject;
		
		wallPos.y += 0.1f;
		wallPos.x += 0.5f;
		pole.transform.position = wallPos;
		
		foreach(Transform child in pole.transform) {
			if (child.tag == "POLE")
				poleM = child.gameObject;
		}
		
		isNewAttempt = true;
		isPoleReleased = false;
	}
	
	/// <summary>
	/// Destroys objects whose tag contains EYE or WALL, or equals MOON, and the pole, then advances
	/// bgIdx through 0, 1, 2 and spawns that background's scenery; the eagle is parked at x = -30
	/// except on background 0.
	/// </summary>
	void SetBackground () {
		state = 0;
		eagle.transform.position = new Vector3 (-30, 0, 0);
		
		GameObject[] tmps = FindObjectsOfType (typeof(GameObject)) as GameObject[];
		foreach (GameObject tmp in tmps) {
			if (tmp.transform.tag.Contains ("EYE") || tmp.transform.tag.Contains ("WALL") || tmp.transform.tag == "MOON")
				Destroy (tmp);
		}
		
		Destroy (pole.gameObject);
		
		bgIdx ++;
		
		if (bgIdx > 2)
			bgIdx = 0;
		
		bg.transform.renderer.material.mainTexture = bgs[bgIdx];
		
		if (bgIdx == 0) {
			eagle.transform.position = new Vector3 (-26, 8, 4);
			GameObject moon = Instantiate (Resources.Load ("Prefabs/moon")) as GameObject;
			moon.transform.position = new Vector3 (-6, 7.5f, 8);
			
			GameObject eyes1 = Instantiate (Resources.Load ("Prefabs/eyes1")) as GameObject;
			eyes1.transform.position = new Vector3 (Random.Range (-5f, -3.1f), Random.Range (-7.8f, -7.5f), -3);
			
			GameObject eyes2 = Instantiate (Resources.Load ("Prefabs/eyes2")) as GameObject;
			eyes2.transform.position = new Vector3 (Random.Range (2.2f, 4f), Random.Range (-7.3f, -7.7f), -2.5f);
			
			if (Random.Range (0, 2) == 1) {
				GameObject eyes3 = Instantiate (Resources.Load ("Prefabs/eyes1")) as GameObject;
				eyes3.transform.position = new Vector3 (Random.Range (12f, 14.5f), Random.Range (-9.6f, -10.5f), 2);
			}
		}
		else if (bgIdx == 1) {
			GameObject sun = Instantiate (Resources.Load ("Prefabs/sun")) as GameObject;
			sun.transform.position = new Vector3 (0, 8, 5);
			
			GameObject wire = Instantiate (Resources.Load ("Prefabs/wire")) as GameObject;
			wire.transform.position = new Vector3 (-6, -9, 0);
			
			GameObject wire2 = Instantiate (Resources.Load ("Prefabs/wire")) as GameObject;
			wire2.transform.position = new Vector3 (8, -9, 0);
		}
		else if (bgIdx == 2) {
			GameObject buildings = Instantiate (Resources.Load ("Prefabs/buildings")) as GameObject;
			buildings.transform.position = new Vector3 (0, -9.5f, 8);
			
			GameObject snow = Instantiate (Resources.Load ("Prefabs/snows")) as GameObject;
			snow.transform.position = new Vector3 (-8, 19, -6);
			GameObject snow2 = Instantiate (Resources.Load ("Prefabs/snows")) as GameObject;
			snow2.transform.position = new Vector3 (-1, 20, -6);
			GameObject snow3 = Instantiate (Resources.Load ("Prefabs/snows")) as GameObject;
			snow3.transform.position = new Vector3 (-6, 19, -6);
		}
	}
	
	/// <summary>
	/// Rebuilds the start: first wall at x = -15 as WALL1, target wall 3 to 5 units right as WALL2,
	/// a fresh pole and the jumper on top; after 0.6 s input reopens with wallTagNum 2 and score 0.
	/// </summary>
	IEnumerator InitialSetting () {
		jumper.transform.rotation = Quaternion.identity;
		jumper.transform.renderer.material.mainTexture = jumperFront;

		GameObject wall0 = Instantiate (Resources.Load ("Prefabs/wall3")) as GameObject;
		wall0.transform.position = new Vector3 (-15, -9, 0);
		wall0.transform.tag = "WALL1";
		
		GameObject wall1 = Instantiate (Resources.Load ("Prefabs/wall3")) as GameObject;
		wall1.transform.position = new Vector3 (Random.Range (3, 6), -9, 0);
		wall1.transform.tag = "WALL2";
		
		pole = Instantiate (Resources.Load ("Prefabs/Pole")) as GameObject;
		
		jumper.transform.position = new Vector3 (-14, -9 + 7.05f, 0);
		pole.transform.position = new Vector3 (-13.4f, -1.8f, 0);
		
		foreach(Transform child in pole.transform) {
			if (child.tag == "POLE")
				poleM = child.gameObject;
		}
		
		manualUI.SetActive (true);
		UISprite manualTxt = GameObject.Find ("howToPlay").GetComponent<UISprite>();
		
		if (bgIdx == 0)
			manualTxt.spriteName =  "txt_howToPlay_w";
		else
			manualTxt.spriteName = "txt_howToPlay_b";
		
		yield return new WaitForSeconds (0.6f);
		
		wallTagNum = 2;
		isNewAttempt = true;
		isPoleReleased = false;
		
		isGameOver = false;
		
		score = 0;
	}
	
	/// <summary>
	/// Mode 9 first sets the jumper beside the target wall and drops it at 16 units per second
	/// below y = -9; both modes end lying at y = -9, and the result panel opens 0.5 s later.
	/// </summary>
	IEnumerator GameOver (int mode) {
		isGameOver = true;
		isNewAttempt = false;
		
		if (isVolumeOff == 0)
			audio.PlayOneShot (failed);
		
		jumper.transform.parent = null;
		
		jumper.transform.renderer.material.mainTexture = jumperFall;
		
		Vector3 jumperPos = jumper.transform.position;

		if (mode == 9) {
			GameObject wall = GameObject.FindGameObjectWithTag ("WALL" + wallTagNum);
			Vector3 wallPos = wall.transform.position;
			
			jumper.transform.rotation = Quaternion.Euler (0, 0, -30);
			
			// Below and left of the wall's top, the jumper goes to the wall's left face; otherwise
			// to its right face, unless more than 8 units left of centre, where it moves 2 right.
			if (jumperPos.x < wallPos.x && jumperPos.y < wallPos.y + wall.transform.localScale.y / 2 + 1)
				jumperPos.x = wall.transform.position.x - wall.transform.localScale.x / 2 - 1.5f;
			else {
				if (jumperPos.x > wallPos.x - 8)
					jumperPos.x = wall.transform.position.x + wall.transform.localScale.x / 2 + 1.5f;
				else
					jumperPos.x += 2;
			}
			
			jumper.transform.position = jumperPos;
			
			while (true) {
				if (jumper.transform.position.y < -9)
					break;
				
				jumper.transform.Translate (Vector3.down * 16 * Time.deltaTime, Space.World);
				
				yield return 0;
			}
		}
		
		// jumperPos still holds the x set before the fall loop.
		jumperPos.y = -9;
		jumper.transform.position = jumperPos;
		jumper.transform.rotation = Quaternion.Euler (0, 0, -90);
		
		yield return new WaitForSeconds (0.5f);

		resultUI.SetActive (true);
		
		GameObject.Find ("score").GetComponent<UILabel>().text = score.ToString ();
		
		if (score > bestScore) {
			bestScore = score;
			PlayerPrefs.SetInt ("BestScore", bestScore);
		}
		
		GameObject.Find ("bestScore").GetComponent<UILabel>().text = bestScore.ToString ();
	}
	
	/// <summary>
	/// Every third replay shows an interstitial; SetBackground runs first because it destroys the
	/// old walls and pole that InitialSetting replaces.
	/// </summary>
	void PressReplay () {
		gameCnt ++;
		
		if (gameCnt % 3 == 0)
			Chartboost.CBBinding.showInterstitial ();
		
		resultUI.SetActive (false);
		SetBackground ();
		StartCoroutine (InitialSetting ());
	}
	
	void PressLeaderboard () {
		StartCoroutine (ShowLeaderboard ());
	}
	
	IEnumerator ShowLeaderboard () {
		isLeaderboardPressed = true;
		yield return new WaitForSeconds (2.0f);
		isLeaderboardPressed = false;		
	}
	
	void PressBack () {
		Application.LoadLevel ("Cover");
	}
}
