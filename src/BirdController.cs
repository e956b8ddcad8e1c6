/*
 * Flies an object back and forth between x = -30 and x = 30 at 4 units per second, but only while
 * MainGame.bgIdx is 0, playing its wing animation and a one-shot clip near the centre.
 */
using UnityEngine;

public class BirdController : MonoBehaviour {

	public AudioClip eagle;
	/// <summary>
	/// Flips when x passes either bound; the y reset (9 heading left, 8 heading right) puts the two
	/// passes at different heights.
	/// </summary>
	bool isGoingRight = true;
	
	void Update () {
		if (MainGame.bgIdx == 0) {
			animation.Play ("EagleWingsBeat_ANIM");
			if (transform.position.x > 30) {
				isGoingRight = false;
				Vector3 tmpPos = transform.position;
				tmpPos.y = 9;
				transform.position = tmpPos;
			}
			else if (transform.position.x < -30) {
				isGoingRight = true;
				Vector3 tmpPos = transform.position;
				tmpPos.y = 8;
				transform.position = tmpPos;
			}
			else {
				// The sound plays on the one frame where x is within half a step of 0.
				if (Mathf.Abs (transform.position.x) < 2 * Time.deltaTime && MainGame.isVolumeOff == 0)
					audio.PlayOneShot (eagle);
			}
			
			if (isGoingRight)
				transform.Translate (Vector3.right * 4 * Time.deltaTime, Space.World);
			else
				transform.Translate (Vector3.left * 4 * Time.deltaTime, Space.World);		
		}		
	}
}
