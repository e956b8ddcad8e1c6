/*
 * Pole or jumper contact sets MainGame.state to 3, unless it is already 5 or the game is over.
 */
using UnityEngine;

public class Wall2Controller : MonoBehaviour {
	
	void OnTriggerEnter (Collider col) {
		if (!MainGame.isGameOver) {
			if (col.transform.tag == "POLE" || col.transform.tag == "JUMPER") {
				if (MainGame.state != 5)
					MainGame.state = 3;
			}
		}
	}
}
