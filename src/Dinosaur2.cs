using UnityEngine;

/// <summary>
/// A dinosaur of the showcase and the quiz: its object, its data, its animations and its video.
/// </summary>
[System.Serializable]
public class Dinosaur2 {
	public GameObject obj;
	public string name;
	public string age;
	public string length;
	public string weight;
	public string food;
	public string introduction;
	public string[] anims;
	public string vedioUrl;
}
