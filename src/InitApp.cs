/*
 * Prepares downloadable dinosaur content and an advertisement at startup, keeping the results in
 * the static Config so later scenes reuse them. On the first pass, Init starts the advert download
 * and loads the dinosaur XML, either from PlayerPrefs or, when nothing is cached, from the web.
 * LoadDinosXml fills the Config name and URL arrays by position and then calls LoadDinoses.
 * LoadDinoses reads each saved asset bundle from persistentDataPath and appends its prefab and
 * video URL to Config lists. Once Config.isLoaded is set, Init only reshows the advert objects and
 * loads newly saved bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine.Networking;


public class InitApp : MonoBehaviour {
    public GameObject[] adverObjs;
    private string file_SaveUrl;
	// Use this for initialization
	void Start () {
        // The same backslash-joined prefix is built in ItemScript, so the files it saves are the
        // ones checked here.
        file_SaveUrl = Application.persistentDataPath + "\\";
        Debug.Log(file_SaveUrl);
        Init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Reads a bundled XML resource and only logs the id and name of each dinos element.
    /// </summary>
    void LoadXml()
    {
        TextAsset text = Resources.Load("xml/dinos") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.text);
        XmlNodeList xnl = doc.GetElementsByTagName("dinos");
        foreach (XmlElement xe in xnl)
        {
            Debug.Log(string.Empty + xe.GetAttribute("id") + ":" + xe.GetAttribute("name"));
        }
    }
    void Init()
    {
        if (!Config.isLoaded)
        {
            // The advert download runs alongside the XML loading; neither waits for the other.
            StartCoroutine(DownAdver());
            // A copy stored earlier by LoadWebDinosXml skips the network; an empty string means
            // nothing has been cached yet.
            string xmlText = PlayerPrefs.GetString("configxml2", string.Empty);
            if (xmlText == string.Empty)
            {
                StartCoroutine(LoadWebDinosXml());
            }
            else
            {
                LoadDinosXml(xmlText);
            }
        }
        else
        {
            if (Config.isAdver == "Y")
            {
                for (int i = 0; i < adverObjs.Length; i++)
                {
                    adverObjs[i].SetActive(true);
                }
            }
            // IsInConfig skips prefabs already loaded, so coming back to this scene only adds
            // bundles saved since.
            LoadDinoses();
        }

    }
    void LoadDinoses()
    {
        for (int i = 0; i < Config.downLoadPrefabNames.Length; i++)
        {
            string prefab = file_SaveUrl + Config.downLoadPrefabNames[i];
            // A missing file means that item has not been downloaded yet. i is passed on so the
            // prefab is paired with the video URL at the same position.
            if (File.Exists(prefab) && !IsInConfig(Config.downLoadPrefabNames[i]))
            {
                AssetLoadFromFile(prefab, Config.downLoadPrefabNames[i],i);
            }
        }
        Debug.Log(Config.bombVedioUrl[0]);
    }
    /// <summary>
    /// Matches the file name against the names of prefabs already loaded, which assumes each
    /// bundle's prefab is named like its file.
    /// </summary>
    bool IsInConfig(string name)
    {
        for (int i = 0; i < Config.downLoadPrefabs.Count; i++)
        {
            GameObject obj = Config.downLoadPrefabs[i];
            if (obj.name == name)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Reads the whole file into memory, builds a bundle from the bytes and loads the prefab named
    /// like the file. The video URL and the prefab are appended together, so
    /// Config.downLoadVedios[k] and Config.downLoadPrefabs[k] describe the same dinosaur;
    /// ShowDinosaur pairs them by that index.
    /// </summary>
    public void AssetLoadFromFile(string path, string prefabName, int i)
    {
        //读取ab资源
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] fbytes = new byte[fs.Length];
        fs.Read(fbytes, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();
        fs = null;
        AssetBundle ab = AssetBundle.LoadFromMemory(fbytes);
        GameObject obj = ab.LoadAsset(prefabName) as GameObject;
        Config.downLoadVedios.Add(Config.bombVedioUrl[i]);
        Config.downLoadPrefabs.Add(obj);
    }
    /// <summary>
    /// Fetches a semicolon-separated advert config; on Android the activity supplies the URL
    /// instead of the default. Fields are: 0 link, 1 image URL, 2 on flag, 3 client kind, 4
    /// message, 5 exit flag. A reply with fewer than six fields leaves Config untouched.
    /// </summary>
    IEnumerator DownAdver()
    {
        string url = "http://app.dinoserver.example/testweb/dinosadver.jsp";
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            url = jo.Call<string>("getConfigUrl");
        }
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            string text = www.text;
            string[] texts = text.Split(';');
            if (texts.Length >= 6)
            {
                Config.adverUrl = texts[0];
                Config.isAdver = texts[2].Trim();
                Config.adverClient = texts[3].Trim();
                Config.adverMessage = texts[4].Trim();
                Config.exitAdver = texts[5].Trim();
                // Only a "Y" flag triggers the notification, shows the advert objects and starts
                // fetching the image into Config.adverTex.
                if (Config.isAdver == "Y")
                {
                    sendNotify();
                    for (int i = 0; i < adverObjs.Length; i++)
                    {
                        adverObjs[i].SetActive(true);
                    }
                    StartCoroutine(DownAdverTex(texts[1]));
                }
            }
            

        }
    }
    /// <summary>
    /// The reply is stored under the key Init reads, so this request repeats only until a non-empty
    /// reply has been cached.
    /// </summary>
    IEnumerator LoadWebDinosXml()
    {

        string url = "http://app.dinoserver.example/testweb/dinosadver2.xml";

        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            string text = www.text;
            if (text != null && text != string.Empty)
            {
                LoadDinosXml(text);
                PlayerPrefs.SetString("configxml2", text);
            }

        }
    }
    void LoadDinosXml(string text)
    {
        Debug.Log(text);
        text = text.Trim();
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs or entities referenced by the downloaded XML are not
        // fetched during parsing.
        doc.XmlResolver = null;
        doc.LoadXml(text);
        XmlNodeList xnl = doc.GetElementsByTagName("dinos");
        int k = 0;
        // Elements fill Config slots in document order; any beyond
        // Config.downLoadPrefabNames.Length are ignored, e.g. with 4 slots and 6 elements only the
        // first four are read.
        foreach (XmlElement xe in xnl)
        {
            if (k < Config.downLoadPrefabNames.Length)
            {
                string prefabName = xe.GetAttribute("name");
                // The name is later joined to persistentDataPath. A name that is empty, "." or
                // "..", or that holds a separator or invalid file character, is not stored, and
                // the slot keeps its earlier name.
                if (IsPlainFileName(prefabName))
                {
                    Config.downLoadPrefabNames[k] = prefabName;
                }

                XmlNodeList xnll = xe.GetElementsByTagName("bombDLUrl");
                foreach (XmlElement xel in xnll)
                {
                    // Only the first matching child is used; when there is none, the slot keeps
                    // its earlier value.
                    Config.bombDLUrl[k] = xel.InnerText.Trim();
                    break;
                }
                XmlNodeList xnll2 = xe.GetElementsByTagName("bombVedioUrl");
                foreach (XmlElement xel in xnll2)
                {
                    Config.bombVedioUrl[k] = xel.InnerText.Trim();
                    break;
                }
                k++;
            }
        }
        LoadDinoses();
        // The flag is set only after parsing and loading return, so an exception from LoadXml
        // leaves it false and the next Init tries again.
        Config.isLoaded = true;
    }
    private static bool IsPlainFileName(string name)
    {
        return !string.IsNullOrEmpty(name)
            && name != "." && name != ".."
            && name.IndexOf('/') < 0 && name.IndexOf('\\') < 0
            && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }
    /// <summary>
    /// A WWW-based variant that stores the downloaded image in Config.adverTex.
    /// </summary>
    IEnumerator DownAdverTex1(string url)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            Config.adverTex = www.texture;
        }
    }
    IEnumerator DownAdverTex(string cubeURL)
    {
        UnityWebRequest request = UnityWebRequest.GetTexture(cubeURL);
        yield return request.Send();
        // On error nothing is stored, so Config.adverTex stays null and Loading2 skips the advert
        // image.
        if (string.IsNullOrEmpty(request.error))
        {
            Texture2D texture = (request.downloadHandler as DownloadHandlerTexture).texture;
            Config.adverTex = texture;
            request.Dispose();
        }
        else
        {
            request.Dispose();
            yield break;
        }
    }

    /// <summary>
    /// Passes the advert link and message to a method of the current Android activity; does nothing
    /// on other platforms.
    /// </summary>
    public void sendNotify()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("sendTaobaoNotify", Config.adverUrl, Config.adverMessage);
        }
    }

    void OnApplicationQuit()
    {
        // Acts only when both the exit and advert flags are "Y". One client kind hands the link to
        // an activity method on Android; any other opens it with Application.OpenURL if it is
        // non-empty.
        if (Config.exitAdver == "Y" && Config.isAdver == "Y")
        {
            if (Config.adverClient == "taobao")
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("openTaobao", Config.adverUrl);
                }
            }
            else if (Config.adverUrl != string.Empty)
            {
                Application.OpenURL(Config.adverUrl);
            }
            
 
        }
    }
}
