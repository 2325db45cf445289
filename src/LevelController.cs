/*
 * Tracks level and exp. Awake reads exp from PlayerPrefs, picks the level and spawns that level's
 * model, whose transform goes to the Dive_Camera's RotAsVR. Start finds the level label and the
 * green bar. RefreshUI shows the level number, scales the bar by progress and saves exp.
 * ChangeModel swaps the player for the current level's model at the same pose.
 */
using UnityEngine;

/// <summary>
/// Init and IsLevelUp treat the levels as ordered by ascending minExp.
/// </summary>
[System.Serializable]
public class LevelAttribute
{
	public int minExp;
	public GameObject model;
}

/// <summary>
/// Level controller.等级控制器
/// </summary>
public class LevelController : MonoBehaviour {
	private InitScene initScene;
	private RotAsVR rotAsVR;

	public int level = 0;//等级
	public int exp = 0;//经验

	public LevelAttribute[] levelAttributes;

	public Transform greenObj;
	public TextMesh tmLevel;

	void Awake () {
		rotAsVR = GameObject.Find ("Dive_Camera").GetComponent<RotAsVR> ();
		this.Init ();
	}

	void Start () {
		initScene = this.GetComponent<InitScene> ();
		greenObj = GameObject.Find ("green").transform;
		tmLevel = GameObject.Find ("labelLevel").GetComponent<TextMesh> ();
		RefreshUI ();
	}

	void Update () {
	
	}

	public void ChangeModel() {
		GameObject oldPlayer = GameObject.FindGameObjectWithTag ("Player");
		Vector3 v3 = oldPlayer.transform.position;
		Quaternion q = oldPlayer.transform.rotation;
		Object.Destroy (oldPlayer);

		GameObject player = levelAttributes [level].model;
		GameObject newPlayer = (GameObject)GameObject.Instantiate (player, v3, q);
		rotAsVR.trans = newPlayer.transform;
        //更新恐龙列表
        initScene.RefreshCarnivores();
    }

	/// <summary>
	/// The last level never levels up; otherwise the check passes once exp reaches the next level's
	/// minExp.
	/// </summary>
	public bool IsLevelUp() {
		if (level >= levelAttributes.Length-1)
			return false;
		if (levelAttributes [level + 1].minExp <= exp)
			return true;
		else
			return false;
	}

	public void RefreshUI() {
		// At the top level the bar is shown full.
		if (level >= levelAttributes.Length-1) {
			tmLevel.text = "" + (level+1);
			Vector3 v3 = greenObj.localScale;
			v3.x = 1f;
			greenObj.localScale = v3;
		} else {
			tmLevel.text = "" + (level + 1);
			Vector3 v3 = greenObj.localScale;
			// With minExp values 0, 100 and 300, level 1 and exp 200, the bar x is
			// (200-100)/(300-100) = 0.5.
			float currentExp = exp - levelAttributes [level].minExp;//当前经验
			float nextMinExp = levelAttributes [level + 1].minExp - levelAttributes [level].minExp;//下一个级别最低经验值
			float x = currentExp / nextMinExp;
			greenObj.transform.localScale = new Vector3 (x, v3.y, v3.z);
		}
		PlayerPrefs.SetInt ("exp", exp);
	}

	public void Init() {
		exp = PlayerPrefs.GetInt ("exp", 0);
		// Scans from the highest level down and stops at the first minExp within exp; if none
		// matches, level keeps its current value.
		for (int i = levelAttributes.Length-1; i >= 0; i--) {
			if (exp >= levelAttributes[i].minExp) {
				level = i;
				break;
			}
		}
		GameObject player = levelAttributes [level].model;
		if (player != null) {
			GameObject go = (GameObject)GameObject.Instantiate(player,rotAsVR.transform.position,Quaternion.identity);
			rotAsVR.trans = go.transform;
		}
	}
}
