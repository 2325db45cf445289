using UnityEngine;

/// <summary>
/// The quiz's picker: Fire1 casts along the cross, as Main_Cross does in the menu. The right dinosaur
/// answers Right, another quiz dinosaur Wrong; then no pick counts until RandomDinos asks again.
/// </summary>
public class Game0001_Cross : MonoBehaviour {
	public Transform cross;

	void Update () {
		Game0001 game = Game0001.instance;
		if(Input.GetButtonDown("Fire1") && game.isOk && game.clickTime > game.clickInteval) {
			RaycastHit raycastHit;
			GameObject go = null;
			if (Physics.Raycast (cross.position, cross.forward, out raycastHit)) {
				go = raycastHit.collider.gameObject;
			}
			if(go != null && go == game.rightObj) {
				game.Right();
			}
			else if(System.Array.Exists(game.dinos, d => d.obj == go)) {
				game.Wrong();
			}
			else {
				return;
			}
			game.isOk = false;
			game.clickTime = 0;
		}
	}
}
