/*
 * Shows the downloaded advert image, when there is one, on two images in the loading scene, then
 * loads Config.nextScene through the scene loader. The static LoadLevel stores the target and
 * switches to the intermediate loading scene first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading2 : MonoBehaviour {
    public bl_SceneLoader loader;
    public Image img;
    public Image img2;
	// Use this for initialization
	void Start () {
        if (Config.isAdver == "Y" && Config.adverTex != null)
        {
            LoadAdver();
        }
        loader.LoadLevel(Config.nextScene);
	}
    public static void LoadLevel(string nextScene)
    {
        Config.nextScene = nextScene;
        Application.LoadLevel("loading3");
    }
    void LoadAdver()
    {
        Sprite sprite = Sprite.Create(Config.adverTex, new Rect(0, 0, Config.adverTex.width, Config.adverTex.height), new Vector2(0, 0));
        img.sprite = sprite;
        img2.sprite = sprite;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
