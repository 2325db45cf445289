using UnityEngine;

/// <summary>
/// The player's dinosaur (tag Player): runs while the run button is held, rests when it is let go, bites,
/// and eats the prey under raycastObj, raising the scene's experience.
/// </summary>
public class Player : MonoBehaviour {
	public PlayerAction playerAction;
	public Transform raycastObj;
	public int attack;
	public float maxFood = 100.0f;
	public bool isAttack = false;

	public void Run() {
		GetComponent<Animation>().clip = playerAction.run;
		GetComponent<Animation>().Play();
		transform.Translate(Vector3.forward * Time.deltaTime * playerAction.runSpeed);
	}

	public void Sleep() {
		if(!GetComponent<Animation>().isPlaying) {
			GetComponent<Animation>().clip = playerAction.idle;
			GetComponent<Animation>().Play();
		}
	}

	public void Attack() {
		GetComponent<Animation>().clip = playerAction.attack;
		GetComponent<Animation>().Play();
		isAttack = true;
	}

	// Food is judged as the other animals judge it: a plant-eater by mass, a carnivore by attack.
	public void Eat() {
		RaycastHit hit;
		if(raycastObj != null && Physics.Raycast(raycastObj.position, -Vector3.up, out hit)) {
			GameObject go = hit.collider.gameObject;
			int exped = -1;
			if(go.tag=="dinosaur" && go.GetComponent<Rigidbody>().mass <= maxFood) {
				exped = go.GetComponent<Dinosaur>().exped;
			}
			else if(go.tag=="carnivorous" && go.GetComponent<Carnivorous>().attack < attack) {
				exped = go.GetComponent<Carnivorous>().exped;
			}
			if(exped >= 0) {
				Destroy(go);
				LevelController levelController = FindObjectOfType<LevelController>();
				if(levelController != null) {
					levelController.exp += exped;
					if(levelController.IsLevelUp()) {
						levelController.level++;
						levelController.ChangeModel();
					}
					levelController.RefreshUI();
				}
			}
		}
		isAttack = false;
	}
}
