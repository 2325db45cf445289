/*
 * Drives two scenes through the Playing helpers: Start loads a scene, Do runs commands and returns
 * their output, and Text, Find and GameObject.Find read the result. The first test steps through
 * the dinosaur showcase, checking its label, video, turning and idle animation. The second plays
 * the ten-question quiz to its end and checks the score along the way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShowTests : Playing
{
    [Fact]
    public void ShowcaseStepsWithinItsListPlaysTurnsAndShowsVideos()
    {
        Start("ShowDinosaur");
        Do("frames 1", "send ShowDinosaur Pre");
        Assert.Equal("tyrannosaurus\n生活年代:白垩纪晚期\n体长:12米\n体重:7吨\n食性:肉食", Text("label"));
        // Do's return value is the log of engine calls, so an empty string shows that nothing was
        // played.
        Assert.Equal("Handheld.PlayFullScreenMovie tyrannosaurus.mp4\n", Do("send ShowDinosaur ShowVedio"));
        // Three Next messages move from tyrannosaurus to brachiosaurus and remove the
        // tyrannosaurus model, so ShowVedio then plays nothing.
        Do("send ShowDinosaur Next", "send ShowDinosaur Next", "send ShowDinosaur Next");
        Assert.StartsWith("brachiosaurus\n", Text("label"));
        Assert.Null(GameObject.Find("tyrannosaurus"));
        Assert.Equal("", Do("send ShowDinosaur ShowVedio"));

        Transform shown = Find<Transform>("brachiosaurus");
        Do("send ShowDinosaur Rot", "frames 25");
        // The turn is checked twice: 18 degrees after 25 frames, then 36 after 30 more.
        Assert.Equal(18, shown.eulerAngles.y, 1);
        Do("frames 30");
        Assert.Equal(36, shown.eulerAngles.y, 1);

        Animation animation = Find<Animation>("brachiosaurus");
        Do("frames 60");
        Assert.True(animation.IsPlaying("idle"));
        Config.isVr = true;
        Do("axis Fire1 1");
        // Assert.Contains stops at the first frame that matches, so this waits up to 60 frames for
        // a silent frame with idle no longer playing.
        Assert.Contains(Enumerable.Range(0, 60), _ => Do("frames 1") == "" && !animation.IsPlaying("idle"));
        Do("axis Fire1 0");
        // A held negative horizontal axis steps back through the list, landing on tyrannosaurus.
        Do("axis Horizontal -1", "frames 60");
        Assert.StartsWith("tyrannosaurus\n", Text("label"));
    }

    [Fact]
    public void QuizAsksDistinctDinosaursScoresPicksAndEndsOnTheRate()
    {
        Start("game0001");
        Do("frames 30");
        Game0001 game = Game0001.instance;
        GameObject[] shown = game.dinos.Select(d => d.obj).Where(o => o.activeSelf).ToArray();
        // Three dinosaurs stand at x -6, 0 and 6, and one of them is the answer.
        Assert.Equal(new[] { -6f, 0f, 6f }, shown.Select(o => o.transform.position.x).OrderBy(x => x));
        Assert.Contains(game.rightObj, shown);
        Assert.Equal("选择正确的恐龙:" + game.rightObj.name, Text("question"));

        Do("look " + game.rightObj.name, "button Fire1", "frames 1");
        Assert.NotNull(GameObject.Find("Y"));
        Assert.Equal("正确率 1/10", Text("result"));
        // A second click on the same question leaves the score at 1 of 10.
        Do("frames 30", "button Fire1", "frames 1");
        Assert.Equal("正确率 1/10", Text("result"));

        Do("send Game0001 AfterRightClick", "frames 30");
        Assert.Null(GameObject.Find("Y"));
        GameObject wrong = game.dinos.Select(d => d.obj).First(o => o.activeSelf && o != game.rightObj);
        Do("look " + wrong.name, "button Fire1", "frames 1");
        Assert.NotNull(GameObject.Find("N"));
        Assert.Equal("正确率 1/10", Text("result"));

        // Question 2 was answered wrongly, so the loop first advances with AfterWrongClick.
        // Questions 3 to 10 are then answered correctly, giving 1 + 8 = 9 right of 10, which is
        // 90%.
        string after = "AfterWrongClick";
        for (int question = 3; question <= 10; question++)
        {
            Do("send Game0001 " + after, "frames 30");
            Do("look " + game.rightObj.name, "button Fire1", "frames 1");
            after = "AfterRightClick";
        }
        Assert.Equal("正确率：90%", Text("rate"));
        Assert.Null(GameObject.Find("question"));

        Start("game0001");
        Game0001 fewer = Find<Game0001>("Game0001");
        // Cutting the list to two before the first frame shows that the quiz still runs with fewer
        // than three dinosaurs.
        fewer.dinos = fewer.dinos.Take(2).ToArray();
        Do("frames 1");
        Assert.Equal(2, fewer.dinos.Count(d => d.obj.activeSelf));
        Assert.Equal("选择正确的恐龙:" + fewer.rightObj.name, Text("question"));
    }
}
