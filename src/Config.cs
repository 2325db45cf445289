/*
 * Holds game-wide settings and download state in static fields, so all scripts share one copy; the
 * instance's Start and Update are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config : MonoBehaviour {


	void Start () {
	
	}
	
	void Update () {
	
	}

	public static string player="velociraptor";
	public static bool isAd=true;
	public static bool isVr = false;
	public static string nextScene = "ShowDinosaur";


	/// <summary>
	/// Each of these arrays holds eight entries, so any index above seven throws.
	/// </summary>
	public static string[] downLoadPrefabNames = new string[8];
	public static List<GameObject> downLoadPrefabs = new List<GameObject> ();
	public static string abundleUrl = "http://app.gamehost.example/testweb/AssetBundles/";


	public static string bombUrl ="http://bmob-cdn-APP_ID.b0.upaiyun.com/";
	public static string[] bombDLUrl = new string[8];
	public static string[] bombVedioUrl = new string[8];
	public static List<string> downLoadVedios = new List<string>();



	public static Texture2D adverTex = null;
	public static string adverUrl = string.Empty;
	/// <summary>
	/// Advert flags are strings starting as N rather than booleans.
	/// </summary>
	public static string isAdver = "N";
	public static string adverClient = string.Empty;
	public static string adverMessage = string.Empty;
	public static string exitAdver = "N";

	public static bool isLoaded = false;
}
