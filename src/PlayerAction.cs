using UnityEngine;

/// <summary>
/// An animal's clips and speeds: walk at walkSpeed, run at runSpeed, turn at rotSpeed degrees a second.
/// </summary>
[System.Serializable]
public class PlayerAction {
	public AnimationClip walk;
	public AnimationClip run;
	public AnimationClip idle;
	public AnimationClip attack;
	public float walkSpeed;
	public float runSpeed;
	public float rotSpeed;
}
