/*
 * On Awake, spawns the CarnivorousDinosaurs prefab whose name matches Config.player at this
 * object's position, and gives its transform to this object's RotAsVR.
 */
using UnityEngine;

public class Init : MonoBehaviour {
	public GameObject[] CarnivorousDinosaurs;

	void Awake () {
		GameObject player = GetPlayer (CarnivorousDinosaurs, Config.player);
		if (player != null) {
			GameObject go = (GameObject)GameObject.Instantiate(player,this.transform.position,new Quaternion(0,0,0,0));
			this.GetComponent<RotAsVR>().trans = go.transform;
		}
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Finds the first entry with exactly that name, or returns null so Awake spawns nothing.
	/// </summary>
	private GameObject GetPlayer(GameObject[] CarnivorousDinosaurs,string playerName) {
		for (int i=0; i<CarnivorousDinosaurs.Length; i++) {
			if(CarnivorousDinosaurs[i].name.Equals(playerName)) {
				return CarnivorousDinosaurs[i];
			}
		}
		return null;
	}
}
