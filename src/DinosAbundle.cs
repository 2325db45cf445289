using UnityEngine;

/// <summary>
/// The data of a downloaded dinosaur, on the object in its asset bundle; its name is the object's.
/// </summary>
public class DinosAbundle : MonoBehaviour {
	public string age;
	public string length;
	public string weight;
	public string food;
	public string introduction;
	public string anim0;
	public Quaternion rotQua;
	public Vector3 pos;
	public float game0001_height;
}
