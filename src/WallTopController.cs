/*
 * A jumper landing sets MainGame.state to 5; a pole sets 4 unless already 5; ignored after game
 * over.
 */
using UnityEngine;

public class WallTopController : MonoBehaviour {
	
	void OnTriggerEnter (Collider col) {
		if (!MainGame.isGameOver) {
			if (col.transform.tag == "POLE") {
				if (MainGame.state != 5)
					MainGame.state = 4;
			}
			else if (col.transform.tag == "JUMPER")
				MainGame.state = 5;
		}
	}
}
