/*
 * Runs a per-frame state machine for creatures. Each Update adds the frame time to a shared timer.
 * It then lets the current state decide whether to switch. Finally it runs that state's behaviour.
 * Subclasses supply both halves for every state except attack.
 */
using UnityEngine;

public abstract class Animal : MonoBehaviour {
	public enum Status{
		patrol,attack,chase,escape,rest
	}
	public PlayerAction playerAction;
	public float patrolRestChangeTime=5.0f;
	public float patrolRestChangeRot=90.0f;
	public float escapeChangeRot=0.0f;
	/// <summary>
	/// Grows by the frame delta each Update, and nothing in this class resets it.
	/// </summary>
	public float time=0;
	public Status status=Status.patrol;
	void Update(){
		time += Time.deltaTime;
		// Transitions are checked before actions, so a switch made this frame acts in the new
		// state at once.
		ChangeStat ();
		Action ();
	}

	void Action(){
		switch (status) {
		case Status.patrol:	
			PatrolAction();
			break;
		case Status.rest:
			RestAction();
			break;
		case Status.escape:			
			EscapeAction();
			break;
		case Status.chase:			
			ChaseAction();
			break;
		// Attack has no case, so an animal in attack does nothing here.
		default:
			break;
		}
	}

	void ChangeStat(){
		switch (status) {
		case Status.patrol:	
			PatrolChange();
			break;
		case Status.rest:
			RestChange();
			break;
		case Status.escape:			
			EscapeChange();
			break;
		case Status.chase:			
			ChaseChange ();
			break;
		default:
			break;
		}
	}
	public abstract void PatrolAction ();
	public abstract void RestAction ();
	public abstract void EscapeAction ();
	public abstract void ChaseAction ();
	public abstract void PatrolChange();
	public abstract void RestChange();
	public abstract void EscapeChange();
	public abstract void ChaseChange();
}
