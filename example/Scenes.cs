// The host's scenes: what Unity would load from the scene files, built as objects with their names, tags,
// colliders, clips and inspector values. Prefabs are built once and kept across scene loads.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Action hands these four clips to every creature in the order walk, run, idle, attack, so a
    /// clip's index here must match its slot there.
    /// </summary>
    static readonly AnimationClip[] clips = { new AnimationClip { name = "walk" }, new AnimationClip { name = "run" }, new AnimationClip { name = "idle" }, new AnimationClip { name = "attack" } };
    /// <summary>
    /// Each row holds a name, then the age, length, weight and food that Exhibit copies into
    /// Dinosaur2 in that order. The name also becomes the exhibit object's name.
    /// </summary>
    static readonly string[][] exhibits =
    {
        new[] { "tyrannosaurus", "白垩纪晚期", "12米", "7吨", "肉食" },
        new[] { "stegosaurus", "侏罗纪晚期", "9米", "3吨", "草食" },
        new[] { "brachiosaurus", "侏罗纪晚期", "25米", "40吨", "草食" },
        new[] { "velociraptor", "白垩纪晚期", "2米", "15千克", "肉食" },
        new[] { "pteranodon", "白垩纪晚期", "翼展7米", "25千克", "鱼类" },
    };
    /// <summary>
    /// These are filled once, by Prefabs on the first Build, since players is null only then. They
    /// survive later loads because their objects are host assets outside the scene, and Load
    /// destroys only scene roots.
    /// </summary>
    static GameObject[] plantEaters, carnivores, flyers, players;

    public static void Build(string scene)
    {
        // An unknown scene name matches no case, so it prints this line and leaves an empty scene.
        System.Console.WriteLine("scene " + scene);
        if (players == null) Prefabs();
        switch (scene)
        {
            case "menu": Menu(); break;
            case "loading": Obj("Loading").AddComponent<Loading>(); break;
            case "loading3": Loading3(); break;
            case "main": Levels(); break;
            // World returns its camera, so Init lands on Dive_Camera and gets the player models as
            // its carnivore list.
            case "velociraptor": World().AddComponent<Init>().CarnivorousDinosaurs = players; break;
            case "ShowDinosaur": Showcase(); break;
            case "game0001": Quiz(); break;
            case "download": Download(); break;
        }
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// The parent is set with worldPositionStays false before the position, so x, y and z are local
    /// to the parent, or world coordinates when there is none.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = V(x, y, z);
        return g;
    }

    /// <summary>
    /// The default tag is Untagged, the one Describe leaves out.
    /// </summary>
    static GameObject Box(GameObject g, Vector3 center, Vector3 size, string tag = "Untagged")
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        g.tag = tag;
        return g;
    }

    static TextMesh Text(string name, Transform parent = null) => Obj(name, 0, 0, 0, parent).AddComponent<TextMesh>();

    static void Back(string nextScene) => Obj("Back").AddComponent<ExitOnBack>().nextScene = nextScene;

    // The VR camera with its cross, the point that the head aims.
    static Transform Cross() => Obj("cross", 0, 0, 0, Obj("Dive_Camera", 0, 1, 0).transform).transform;

    static void Menu()
    {
        Obj("Menu").AddComponent<ChangeModelButton>();
        GameObject[] adverObjs = { Obj("adver"), Obj("adverButton") };
        // The ad objects start hidden, and InitApp gets both of them.
        foreach (GameObject adver in adverObjs) adver.SetActive(false);
        Obj("InitApp").AddComponent<InitApp>().adverObjs = adverObjs;
        Obj("Back").AddComponent<ExitOnBack>();
        Transform cross = Cross();
        cross.parent.gameObject.AddComponent<Main_Cross>().cross = cross;
        Box(Obj("exit", 0, 0, -10), V(0, 1, 0), V(2, 2, 2));
        string[] choices = { "ShowDinosaur", "game0001", "download", "velociraptor" };
        // The choices stand in a row at x = -9, -3, 3 and 9 and z = 10. Each box is named after
        // the scene it stands for and tagged dinosaur. Its center is raised 1, to the camera's
        // height.
        for (int i = 0; i < choices.Length; i++) Box(Obj(choices[i], i * 6 - 9, 0, 10), V(0, 1, 0), V(2, 2, 2), "dinosaur");
    }

    static void Loading3()
    {
        GameObject g = Obj("Loading2");
        Loading2 loading = g.AddComponent<Loading2>();
        loading.loader = g.AddComponent<bl_SceneLoader>();
        loading.img = Obj("img").AddComponent<Image>();
        loading.img2 = Obj("img2").AddComponent<Image>();
    }

    // The land is ground whose top is at 1; past x = 60 lies water, whose top is at 0.
    static GameObject World()
    {
        // The ground spans x from -200 to 60, and the water spans x from 60 to 200. Both span z
        // from -200 to 200.
        Box(Obj("ground", -70, 0, 0), Vector3.zero, V(260, 2, 400));
        Box(Obj("water", 130, -1, 0), Vector3.zero, V(140, 2, 400));
        GameObject camera = Obj("Dive_Camera", 0, 1, 0);
        camera.AddComponent<RotAsVR>();
        InitScene initScene = Obj("GameManager").AddComponent<InitScene>();
        initScene.dinosaurPrefabs = plantEaters;
        // The four patrol points stand at the corners (±20, ±20) at height 1, on top of the
        // ground.
        initScene.points = new[] { Obj("point0", -20, 1, 20), Obj("point1", 20, 1, 20), Obj("point2", -20, 1, -20), Obj("point3", 20, 1, -20) }.Select(p => p.transform).ToArray();
        initScene.carnivoryPrefabs = carnivores;
        initScene.flyerPrefabs = flyers;
        initScene.flyerPoints = new[] { Obj("flyerPoint0", 0, 0, 30).transform, Obj("flyerPoint1", 30, 0, 0).transform };
        Obj("PointCarnivory", -40, 1, 40);
        Obj("RunButton").AddComponent<OnButtonPressedRun>();
        Back("menu");
        return camera;
    }

    static void Levels()
    {
        World();
        Obj("green").transform.localScale = V(1, 0.1f, 0.1f);
        Text("labelLevel");
        // LevelController joins the GameManager that World made, so World must run first, and it
        // is found by name.
        LevelController levels = GameObject.Find("GameManager").AddComponent<LevelController>();
        int[] minExp = { 0, 100, 300 };
        // The experience thresholds pair with the player models by index: velociraptor from 0,
        // dilophosaurus from 100 and tyrannosaurus from 300. minExp may not be longer than
        // players, which has 3 entries.
        levels.levelAttributes = minExp.Select((exp, i) => new LevelAttribute { minExp = exp, model = players[i] }).ToArray();
    }

    static Dinosaur2 Exhibit(string[] data)
    {
        // Every exhibit stands at the same spot, (0, 0, 5), and starts hidden. Its box spans y
        // from 0 to 2.
        GameObject g = Box(Obj(data[0], 0, 0, 5), V(0, 1, 0), V(2, 2, 2));
        Animation animation = g.AddComponent<Animation>();
        // These are fresh clips, not the shared ones; roar exists only on exhibits.
        string[] anims = { "idle", "walk", "roar" };
        foreach (string anim in anims) animation.AddClip(new AnimationClip { name = anim }, anim);
        g.SetActive(false);
        return new Dinosaur2 { obj = g, name = data[0], age = data[1], length = data[2], weight = data[3], food = data[4], introduction = data[0], anims = anims };
    }

    static void Showcase()
    {
        ShowDinosaur show = Obj("ShowDinosaur").AddComponent<ShowDinosaur>();
        // Only the first three rows are shown here, tyrannosaurus, stegosaurus and brachiosaurus,
        // and only the first gets a video.
        show.dinos = exhibits.Take(3).Select(Exhibit).ToArray();
        show.dinos[0].vedioUrl = "tyrannosaurus.mp4";
        show.tmShowLabel = Text("label");
        show.abundleVector = Obj("abundleVector", 0, 0, 5).transform;
        Back("menu");
    }

    static void Quiz()
    {
        Game0001 game = Obj("Game0001").AddComponent<Game0001>();
        game.dinos = exhibits.Select(Exhibit).ToArray();
        // The three answer spots stand 6 apart on the line z = 10.
        game.points = new[] { Obj("point0", -6, 0, 10).transform, Obj("point1", 0, 0, 10).transform, Obj("point2", 6, 0, 10).transform };
        game.tmShowQues = Text("question");
        game.tmShowResult = Text("result");
        game.notLast = new[] { game.tmShowQues.gameObject, game.tmShowResult.gameObject };
        game.YObj = Obj("Y");
        game.NObj = Obj("N");
        game.lastObj = Obj("last");
        // The rate text is a child of last, so it hides and shows with it.
        game.tmLast = Text("rate", game.lastObj.transform);
        foreach (GameObject hidden in new[] { game.YObj, game.NObj, game.lastObj }) hidden.SetActive(false);
        Transform cross = Cross();
        cross.parent.gameObject.AddComponent<Game0001_Cross>().cross = cross;
        Back("menu");
    }

    static void Download()
    {
        GameObject message = Obj("message");
        message.AddComponent<InitApp2>().tm = message.AddComponent<TextMesh>();
        // Each non-null name in the config gets one item, placed at y = -i. The item keeps i as
        // its config index, so a null entry leaves a gap in the column.
        for (int i = 0; i < Config.downLoadPrefabNames.Length; i++)
        {
            if (Config.downLoadPrefabNames[i] == null) continue;
            GameObject item = Obj(Config.downLoadPrefabNames[i], 0, -i, 0);
            item.AddComponent<ItemScript>().configIndex = i;
            item.AddComponent<TextMesh>().text = "点击下载";
        }
        Back("menu");
    }

    static PlayerAction Action(float walkSpeed, float runSpeed) => new PlayerAction
    {
        walk = clips[0], run = clips[1], idle = clips[2], attack = clips[3], walkSpeed = walkSpeed, runSpeed = runSpeed, rotSpeed = 90
    };

    static T Creature<T>(string name, string tag) where T : Component
    {
        // The creature is built as a host asset, outside the scene, so it gets no messages until
        // it is cloned. Its 2 by 2 by 4 box is centered 1 up, so it spans y from 0 to 2 and z from
        // -2 to 2.
        GameObject g = Box(Host.Asset(name), V(0, 1, 0), V(2, 2, 4), tag);
        Animation animation = g.AddComponent<Animation>();
        foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
        g.AddComponent<AudioSource>();
        return g.AddComponent<T>();
    }

    // The probe stands ahead of the head, outside the body's own box.
    static Transform Probe(Component animal) => Obj("probe", 0, 2.5f, 3, animal.transform).transform;

    static GameObject PlantEater(string name, float mass, int exped, AudioClip call)
    {
        Dinosaur dinosaur = Creature<Dinosaur>(name, "dinosaur");
        dinosaur.playerAction = Action(2, 6);
        dinosaur.raycastObj = Probe(dinosaur);
        dinosaur.audioWhenPatrol = call;
        dinosaur.exped = exped;
        // Player.Eat compares this mass with the player's maxFood. Stegosaurus, at 80, fits the
        // velociraptor's 100, while brachiosaurus, at 300, needs the tyrannosaurus's 400.
        dinosaur.gameObject.AddComponent<Rigidbody>().mass = mass;
        return dinosaur.gameObject;
    }

    static GameObject PlayerModel(string name, int attack, float maxFood)
    {
        Player player = Creature<Player>(name, "Player");
        player.playerAction = Action(3, 8);
        player.raycastObj = Probe(player);
        player.attack = attack;
        player.maxFood = maxFood;
        return player.gameObject;
    }

    static void Prefabs()
    {
        AudioClip call = new AudioClip { name = "call" };
        plantEaters = new[] { PlantEater("stegosaurus", 80, 50, call), PlantEater("brachiosaurus", 300, 150, call) };
        Carnivorous carnivore = Creature<Carnivorous>("allosaurus", "carnivorous");
        carnivore.playerAction = Action(3, 9);
        carnivore.raycastObj = Probe(carnivore);
        carnivore.audioWhenPatrol = call;
        // Player.Eat needs a carnivore's attack to be lower than the player's. At 60, the
        // velociraptor (50) cannot eat it, but the dilophosaurus (70) and the tyrannosaurus (100)
        // can.
        carnivore.attack = 60;
        carnivore.maxFood = 150;
        carnivore.exped = 120;
        carnivores = new[] { carnivore.gameObject };
        FlyDinosaur flyer = Creature<FlyDinosaur>("pteranodon", "flyer");
        flyer.playerAction = Action(5, 10);
        flyer.raycastObj = Probe(flyer);
        flyer.audioWhenPatrol = call;
        flyers = new[] { flyer.gameObject };
        // The order sets the level models: index 0 is used from the start, then 1 and 2 as Levels
        // pairs them with rising experience.
        players = new[] { PlayerModel("velociraptor", 50, 100), PlayerModel("dilophosaurus", 70, 200), PlayerModel("tyrannosaurus", 100, 400) };
    }
}
