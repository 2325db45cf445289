using UnityEngine;

/// <summary>
/// What a carnivore has picked: an enemy to flee or food to chase.
/// </summary>
public class TargetAnimal {
	public const int FLAG_ENEMY = 0;
	public const int FLAG_FOOD = 1;
	public int flag;
	public GameObject obj;

	public TargetAnimal(int flag, GameObject obj) {
		this.flag = flag;
		this.obj = obj;
	}
}
