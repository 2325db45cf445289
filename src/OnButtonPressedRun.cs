/*
 * While this UI element is held, calls Player.Run at most once per delay seconds. After release or
 * pointer exit, calls Sleep every frame, and also Eat while isAttack is set. Bite finds the player
 * and calls Attack.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnButtonPressedRun : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler {
	private Player player;
	private bool isDown = false;
	
	private float lastIsDownTime = 0f;
	private float delay;
	
	void Update() {
		if(isDown) {
			if(Time.time - lastIsDownTime > delay) {
				player.Run();
				lastIsDownTime = Time.time;
			}
		} else {
			// player stays null until the first press or Bite, so nothing runs before then.
			if(player != null) {
				player.Sleep();

                if (player.isAttack)
                {
                    player.Eat();
                }
			}
		}
	}
	
	public void OnPointerDown(PointerEventData eventData) {
		isDown = true;
		lastIsDownTime = Time.time;
		// Looks the player up on each press, so a model swapped in by a level change is picked up.
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Player> ();
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		isDown = false;
	}

    public void Bite()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        player.Attack();
    }

	public void OnPointerExit(PointerEventData eventData) {
		isDown = false;
	}
}
