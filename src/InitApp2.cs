/*
 * Downloads a text message when the scene starts and shows it on the TextMesh, or a fixed
 * placeholder when the reply is empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class InitApp2 : MonoBehaviour {
    public TextMesh tm;
	// Use this for initialization
	void Start () {
        StartCoroutine(DownMessage());
	}
    IEnumerator DownMessage()
    {
        string url = "http://app.dinoserver.example/testweb/dinosuar.jsp";

        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            string text = www.text;
            // The reply is shown first and replaced by the placeholder only when it is null or
            // empty.
            tm.text = text;
            if (text != null && text != string.Empty)
            {
               
            }
            else
            {
                tm.text = "there is no thing";
            }

        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
