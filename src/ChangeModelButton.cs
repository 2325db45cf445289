/*
 * Handles menu buttons. They can share through the Android activity, set VR or normal mode in
 * Config before loading the main scene, or quit.
 */
using UnityEngine;

public class ChangeModelButton : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
		
	public void Fenxiang (){
		if(Application.platform==RuntimePlatform.Android){
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// Calls the activity's onPress with one text argument; on other platforms nothing
			// happens.
			jo.Call("onPress",new object[]{"这游戏真好玩，快来下载吧！"});
		}
	}

	public void VRModel(){
		Config.isVr = true;
		if (Config.isAd) {
						AdController.IsAd (true);
				}
		Loading.LoadLevel ("main");
		Debug.Log (Config.isVr);
	}

	public void GeneralModel(){
		Config.isVr = false;
		if (Config.isAd) {
						AdController.IsAd (true);
				}
		Loading.LoadLevel ("main");
		Debug.Log (Config.isVr);
	}

	public void Exit(){
		Application.Quit ();
	}
}
