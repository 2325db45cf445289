/*
 * On Fire1, casts a ray along cross's forward. Hitting an object named exit quits. Hitting a
 * dinosaur-tagged object loads, through Loading, the scene named after that object.
 */
using UnityEngine;

public class Main_Cross : MonoBehaviour {
	public Transform cross;
	public string nextScene;

	void Start () {
	}
	
	void Update () {
		if(Input.GetButtonDown("Fire1"))
		{
			GameObject go = GetHitObject(cross);
			
			if(go != null)
			{
				if(go.name.Equals("exit"))
				{
					Application.Quit();
				}
				else if(go.tag.Equals("dinosaur"))
				{
					// 载入该对象的场景
					Loading.LoadLevel(go.name);
				}
			}
		}
	}

	/// <summary>
	/// Returns null when the ray hits nothing.
	/// </summary>
	private GameObject GetHitObject(Transform cross) {
		
		RaycastHit raycastHit;
		GameObject go = null;

		if (Physics.Raycast (cross.position, cross.forward, out raycastHit)) {
			go = raycastHit.collider.gameObject;
		}
		return go;
	}
}
