/*
 * Drives one download button for the bundle named at Config.downLoadPrefabNames[configIndex]. A
 * click while the label shows the download prompt starts a coroutine. The coroutine streams the
 * file over HttpWebRequest into a .temp file, yielding frames while async tasks finish, and Update
 * turns the dSize/totalSize megabyte counters into a percentage label. A complete file is then
 * moved under the prefab name in persistentDataPath, where InitApp loads it; an incomplete one is
 * deleted and the prompt restored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Threading.Tasks;

public class ItemScript : MonoBehaviour {
    private string prompt="ss";
    private double totalSize;
    private double dSize;
    private string urlPath;
    private string urlPath2;
    private string prefabName="rap";
    private string file_SaveUrl;
    private string file_SaveUrl2;
    private HttpWebRequest request;
    public int configIndex;
    private void OnApplicationQuit()
    {
        StopAllCoroutines();
    }
	// Use this for initialization
	void Start () {
        // Needs Config filled by InitApp first; the saved path matches the one InitApp checks.
        prefabName = Config.downLoadPrefabNames[configIndex];
        urlPath = Config.abundleUrl;
        urlPath2 = urlPath + prefabName;
        file_SaveUrl = Application.persistentDataPath + "\\";
        file_SaveUrl2 = file_SaveUrl + prefabName;
        if (File.Exists(file_SaveUrl2))
        {
            SetBtnText("已下载");
        }
	}
    void OnDestroy()
    {
        if (request!=null)
        {
            request.Abort();
            Debug.Log("request.Abort();");
        }
        
    }
	// Update is called once per frame
	void Update () {
        // Shows progress only mid-download; e.g. 3.2 of 8 MB gives 40%.
        if (dSize > 0 && dSize < totalSize)
        {
            SetBtnText((int)(dSize / totalSize * 100) + "%");
        }
	}
    void OnClick()
    {
        string text = GetBtnText();
        // Only the exact prompt text starts a download, so clicks while the label shows a
        // percentage or the done text are ignored.
        if (text == "点击下载")
        {
            OnClickRescourceItem();
        }
        
    }
    public void SetBtnText(string text)
    {
        if (text == "100%")
        {
            gameObject.GetComponentsInChildren<TextMesh>()[0].text="已下载";
        }
        else
        {
            gameObject.GetComponentsInChildren<TextMesh>()[0].text = text;
        }
        
    }
    public string GetBtnText()
    {
        return gameObject.GetComponentsInChildren<TextMesh>()[0].text;
    }
    

    public void OnClickRescourceItem()
    {
        Debug.Log(file_SaveUrl2);
        StartCoroutine(DownloadFunction(urlPath2, file_SaveUrl2));
    }
    IEnumerator DownloadFunction(string uri, string saveFile)
    {
        // The temp name keeps a partial file from appearing under the final name that InitApp
        // loads.
        string strTmpFile= saveFile + ".temp";
        if (File.Exists(strTmpFile))
        {
            File.Delete(strTmpFile);
        }

        request = (HttpWebRequest)HttpWebRequest.Create(uri);
        request.Timeout = 900000000;

        // Polling the task each frame keeps the main thread running instead of blocking on Result.
        Task<WebResponse> response = request.GetResponseAsync();
        while (!response.IsCompleted) yield return null;
        long countLength = response.Result.ContentLength;
        long lStartPos = 0;
        FileStream fs = new FileStream(strTmpFile, FileMode.Create);
        if (lStartPos > 0)
        {
            request.AddRange((int)lStartPos);
            print(lStartPos);
        }

        HttpWebResponse res = (HttpWebResponse)response.Result;
        Stream ns = res.GetResponseStream();
        int len = 8192;
        byte[] nbytes = new byte[len];
        int nReadSize = 0;
        Task<int> read = ns.ReadAsync(nbytes, 0, len);
        while (!read.IsCompleted) yield return null;
        // A faulted read counts as end of stream and ends the loop.
        nReadSize = read.IsFaulted ? 0 : read.Result;

        while (nReadSize > 0)
        {
            fs.Write(nbytes, 0, nReadSize);
            read = ns.ReadAsync(nbytes, 0, len);
            while (!read.IsCompleted) yield return null;
            nReadSize = read.IsFaulted ? 0 : read.Result;

            Double dDownloadedLength = fs.Length * 1.0 / 1024 / 1024;
            dSize = dDownloadedLength;
            Double dTotalLength = countLength * 1.0 / 1024 / 1024;
            // totalSize is captured once, from Content-Length converted to megabytes.
            if (totalSize == 0)
            {
                totalSize = dTotalLength;
            }
            prompt = string.Format("已下载 {0:F}M / {1:F}M",
                dDownloadedLength, dTotalLength);
            yield return null;
        }

        ns.Close();
        fs.Close();
        // A stream that ended early, e.g. 5.1 of 8 MB, leaves dSize below totalSize, so the
        // partial file is discarded and the prompt returns.
        if (dSize < totalSize)
        {
            File.Delete(strTmpFile);
            dSize = 0;
            SetBtnText("点击下载");
        }
        else
        {
            FileInfo fi = new FileInfo(strTmpFile);
            fi.MoveTo(saveFile);
            File.Delete(strTmpFile);
            SetBtnText("已下载");
        }
    }
}
