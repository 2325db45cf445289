/*
 * Drives the menu, loading, download, showcase and quiz scenes through Playing's Start and Do,
 * then checks the printed output, Config's static fields, PlayerPrefs and the text meshes the
 * scenes show. WhileServing can swap or hide the test server's files for one act, and the
 * stalled-download test answers from its own HttpListener instead. xUnit builds a new instance for
 * each test, so Playing's constructor gives every test reset Config fields, a fresh data folder
 * and empty PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MenuTests : Playing
{
    /// <summary>
    /// Walks up from the test binaries to the first folder holding stubs; the files here are what
    /// the test server answers with, and WhileServing changes them in place.
    /// </summary>
    static readonly string server = Path.Combine(FindUp("stubs"), "server", "testweb");

    // Runs frames until done, as a player waits for the network; false after 5 s.
    bool FramesUntil(Func<bool> done) => SpinWait.SpinUntil(() => { Do("frames 1"); return done(); }, 5000);

    // Serves text in place of the server's file, or no file when text is null, while act runs.
    static void WhileServing(string file, string text, Action act)
    {
        string path = Path.Combine(server, file);
        // File.Move throws if a .away copy is already there, such as one left by a run killed
        // inside act, and then act never runs.
        File.Move(path, path + ".away");
        try
        {
            if (text != null) File.WriteAllText(path, text);
            act();
        }
        finally
        {
            // File.Delete does nothing when text was null and no file was written, so the real
            // file is moved back either way.
            File.Delete(path);
            File.Move(path + ".away", path);
        }
    }

    static string FindUp(string folder)
    {
        // If no folder up to the root holds it, GetDirectoryName returns null and Path.Combine
        // throws ArgumentNullException.
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, folder))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, folder);
    }

    [Fact]
    public void ModeButtonsShowTheAdAndLoadMainThroughLoadingAndExitQuits()
    {
        Start("menu");
        // The pattern wants the ad log, then the loading scene, then main, with any output between
        // them; two frames leave room for both loads.
        string output = Do("send Menu VRModel", "frames 2");
        Assert.True(Config.isVr);
        Assert.Matches("AdController.IsAd True(.|\n)*scene loading\n(.|\n)*scene main\n", output);

        Start("menu");
        // Playing resets Config only in its constructor, so this setting still holds for the
        // second half.
        Config.isAd = false;
        output = Do("send Menu GeneralModel", "send Menu Exit");
        Assert.False(Config.isVr);
        Assert.DoesNotContain("AdController", output);
        Assert.EndsWith("quit\n", output);
    }

    [Fact]
    public void ShareGoesToTheAndroidActivityAndNowhereElse()
    {
        Start("menu");
        Assert.Equal("", Do("send Menu Fenxiang"));
        Application.platform = RuntimePlatform.Android;
        // GetStatic names its object after class and field, so the check matches the end of the
        // logged call whatever Java class the game asks for.
        Assert.Contains("currentActivity.onPress(这游戏真好玩，快来下载吧！)", Do("send Menu Fenxiang"));
    }

    [Fact]
    public void Loading3ShowsTheAdOnBothImagesOnlyWhenOnAndLoadsTheNextScene()
    {
        Start("loading3");
        Config.isAdver = "Y";
        Config.adverTex = new Texture2D(64, 32);
        string output = Do("frames 1");
        Assert.Contains("Image img shows a 64x32 sprite\nImage img2 shows a 64x32 sprite\nscene ShowDinosaur\n", output);

        Start("loading3");
        Config.isAdver = "N";
        Assert.Equal("scene ShowDinosaur\n", Do("frames 1"));
    }

    [Fact]
    public void BackLoadsTheNextSceneThroughLoading3OrQuitsWhenThereIsNone()
    {
        Start("ShowDinosaur");
        // The pattern is anchored at the start, so nothing may be printed before loading3 is
        // loaded; the second frame brings the menu.
        Assert.Matches("^scene loading3\nscene menu\n", Do("key Escape", "frames 2"));
        Start("game0001");
        Assert.Matches("^scene loading3\nscene menu\n", Do("send Back OnClick", "frames 2"));
        Start("menu");
        Assert.EndsWith("quit\n", Do("key Home", "frames 1"));
    }

    [Fact]
    public void StartUpReadsTheAdAndTheDinosaurListAndOpensTheAdOnQuit()
    {
        // The file's content, not an HTTP status, carries the error text; the first start must get
        // through it without throwing, and the checks below come from the second start.
        WhileServing("dinosadver2.xml", "503 Service Unavailable", () =>
        {
            Start("menu");
            Do("frames 2");
        });
        Start("menu");
        Do("frames 2");
        Assert.Equal("Y", Config.isAdver);
        Assert.NotNull(GameObject.Find("adver"));
        // The WWW class reads these from the served image's PNG header.
        Assert.Equal(64, Config.adverTex.width);
        Assert.Equal(32, Config.adverTex.height);
        Assert.Equal(new[] { "spinosaurus", "triceratops", null }, Config.downLoadPrefabNames.Take(3));
        Assert.Equal("http://app.gamehost.example/testweb/triceratops.mp4", Config.bombVedioUrl[1]);
        Assert.Contains("spinosaurus", PlayerPrefs.GetString("configxml2", ""));
        Assert.Contains("Application.OpenURL http://app.dinoserver.example/testweb/adver.html\nquit", Do("send Menu Exit"));
    }

    [Fact]
    public void KeptDinosaurListIsReadInsteadOfTheServersAndPathNamesAreRefused()
    {
        PlayerPrefs.SetString("configxml2", "<c><dinos name=\"../evil\"><bombDLUrl>u</bombDLUrl></dinos><dinos name=\"raptor\"/></c>");
        Start("menu");
        Do("frames 1");
        // The ../evil entry is refused but keeps its slot, so slot 0 is null and raptor is second,
        // while its url u still lands at index 0.
        Assert.Equal(new[] { null, "raptor" }, Config.downLoadPrefabNames.Take(2));
        Assert.Equal("u", Config.bombDLUrl[0]);
    }

    [Fact]
    public void DownloadSceneShowsTheServersMessageOrThereIsNoThing()
    {
        string message = Path.Combine(server, "dinosuar.jsp");
        Start("download");
        Do("frames 1");
        Assert.Equal(File.ReadAllText(message), Text("message"));

        WhileServing("dinosuar.jsp", null, () =>
        {
            Start("download");
            Do("frames 1");
            Assert.Equal("there is no thing", Text("message"));
        });
    }

    [Fact]
    public void DownloadedDinosaurIsSavedKeptAndJoinsTheShowcaseAndTheQuiz()
    {
        Start("menu");
        Do("frames 1");
        Start("download");
        Do("frames 1", "send spinosaurus OnClick");
        Assert.True(FramesUntil(() => Text("spinosaurus") == "已下载"));
        Assert.True(File.Exists(Application.persistentDataPath + "\\spinosaurus"));

        Start("download");
        Do("frames 1");
        Assert.Equal("已下载", Text("spinosaurus"));
        Assert.Equal("点击下载", Text("triceratops"));

        Start("menu");
        Do("frames 1");
        Assert.Equal("spinosaurus", Config.downLoadPrefabs.Single().name);
        Start("ShowDinosaur");
        Do("frames 1", "send ShowDinosaur Next", "send ShowDinosaur Next", "send ShowDinosaur Next");
        Assert.Equal("spinosaurus\n生活年代:白垩纪\n体长:15米\n体重:7吨\n食性:肉食", Text("label"));
        Assert.Equal("Handheld.PlayFullScreenMovie http://app.gamehost.example/testweb/spinosaurus.mp4\n", Do("send ShowDinosaur ShowVedio"));
        Start("game0001");
        Do("frames 1");
        Assert.Equal(6, Game0001.instance.dinos.Length);
    }

    [Fact]
    public void DownloadShowsItsProgressWhileTheServerStallsAndCanBeRetriedWhenCutOff()
    {
        using HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:18080/");
        listener.Start();
        using ManualResetEventSlim resume = new ManualResetEventSlim();
        bool stalledOut = false;
        Task.Run(() =>
        {
            // The first answer stops halfway until the test resumes it, then breaks off; the second is whole.
            HttpListenerContext context = listener.GetContext();
            // Declares 20000 bytes but sends 10000 and waits, so progress can show 50%, inside the
            // 10% to 99% that the pattern below accepts.
            context.Response.ContentLength64 = 20000;
            context.Response.OutputStream.Write(new byte[10000]);
            stalledOut = !resume.Wait(5000);
            // Abort cuts the connection short of the declared length, so the game's download fails
            // rather than ends.
            context.Response.Abort();
            context = listener.GetContext();
            context.Response.ContentLength64 = 20000;
            context.Response.OutputStream.Write(new byte[20000]);
            context.Response.Close();
        });
        Config.abundleUrl = "http://127.0.0.1:18080/";
        // With slot 0 renamed, the download scene's button and text mesh go by big, and files come
        // from the listener.
        Config.downLoadPrefabNames[0] = "big";
        Start("download");
        Do("frames 1", "send big OnClick");
        Assert.True(FramesUntil(() => Regex.IsMatch(Text("big"), "^[1-9][0-9]%$")));
        // Checked before resume.Set: true would mean the listener's 5 s wait ran out and cut the
        // download before any progress was seen.
        Assert.False(stalledOut);
        resume.Set();
        Assert.True(FramesUntil(() => Text("big") == "点击下载"));
        Assert.False(File.Exists(Application.persistentDataPath + "\\big.temp"));
        Do("send big OnClick");
        Assert.True(FramesUntil(() => Text("big") == "已下载"));
    }

    [Fact]
    public void VrMenuCrossLoadsTheLookedAtSceneOrQuitsOnExit()
    {
        Start("menu");
        Assert.EndsWith("scene loading\nscene game0001\n", Do("look game0001", "button Fire1", "frames 2"));
        Start("menu");
        Assert.EndsWith("quit\n", Do("look exit", "button Fire1", "frames 1"));
    }
}
