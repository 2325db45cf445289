/*
 * LoadLevel stores the target scene in a static field and opens the scene named loading, whose
 * Start then loads the stored target.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	public static string nextScene2;

	void Start () {
        Application.LoadLevel(nextScene2);
	}

	void Update () {
	}

	public static void LoadLevel(string nextScene) {
		nextScene2 = nextScene;
		Application.LoadLevel ("loading");
	}
}
