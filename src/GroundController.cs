/*
 * Ground contact sets MainGame.state: a pole gives 2, the jumper gives 8, unless the game is over.
 */
using UnityEngine;

public class GroundController : MonoBehaviour {

	void OnTriggerEnter (Collider col) {
		if (!MainGame.isGameOver) {
			if (col.transform.tag == "POLE")
				MainGame.state = 2;
			else if (col.transform.tag == "JUMPER")
				MainGame.state = 8;
		}
	}
}
