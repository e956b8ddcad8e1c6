/*
 * Animates blinking eyes by swapping the object's main texture. Each frame an object tagged EYE1
 * has a 1 in 100 chance, and any other a 1 in 50 chance, to start a blink coroutine. The EYE1
 * blink steps frames 0.2 s apart, the other 2 s apart, and each ends once its index wraps back to
 * 0.
 */
using UnityEngine;
using System.Collections;

public class EyeController : MonoBehaviour {

	float timer1;
	float timer2;
	int idx1;
	int idx2;
	
	Texture2D[] eyes1 = new Texture2D[4];
	Texture2D[] eyes2 = new Texture2D[2];
	
	void Start () {
		timer1 = Time.time;
		timer2 = Time.time;
		
		eyes1[0] = Resources.Load ("Textures/eyes_w_1") as Texture2D;
		eyes1[1] = Resources.Load ("Textures/eyes_w_2") as Texture2D;
		eyes1[2] = Resources.Load ("Textures/eyes_w_3") as Texture2D;
		// Slot 3 repeats eyes_w_2, so from index 0 a blink shows 2, 3, 2, then returns to 1.
		eyes1[3] = Resources.Load ("Textures/eyes_w_2") as Texture2D;
		
		eyes2[0] = Resources.Load ("Textures/eyes_y_1") as Texture2D;
		eyes2[1] = Resources.Load ("Textures/eyes_y_2") as Texture2D;
	}
	
	void Update () {
		if (transform.tag == "EYE1") {
			if (Random.Range (0, 100) == 6)
				StartCoroutine (Eye1Blink ());
		}
		else {
			if (Random.Range (0, 50) == 6)
				StartCoroutine (Eye2Blink ());
		}
	}
	
	IEnumerator Eye1Blink () {
		while (true) {
			if ((Time.time - timer1) > 0.2f) {
				idx1++;
				if (idx1 > 3)
					idx1 = 0;
				
				timer1 = Time.time;
				
				transform.renderer.material.mainTexture = eyes1[idx1];
			}
			
			yield return 0;
			
			if (idx1 == 0) {
				transform.renderer.material.mainTexture = eyes1[idx1];
				break;
			}
		}
	}

	IEnumerator Eye2Blink () {
		while (true) {
			if ((Time.time - timer2) > 2.0f) {
				idx2++;
				if (idx2 > 1)
					idx2 = 0;
				
				timer2 = Time.time;
				
				transform.renderer.material.mainTexture = eyes2[idx2];
			}
			
			yield return 0;
			
			if (idx2 == 0) {
				transform.renderer.material.mainTexture = eyes2[idx1];
				break;
			}
		}
	}
	
}
