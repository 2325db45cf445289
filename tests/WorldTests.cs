/*
 * Checks the open-world scenes: spawning, player movement, level and experience, biting, and how
 * carnivores, plant-eaters and flyers choose targets, flee and move. The helpers set up each case
 * directly. StartWorld runs the scene until time unfreezes. OnePlantEater and Place put animals
 * where a test needs them and reset their patrol. UnderProbe puts prey under the player's bite
 * probe. FlagFor samples the carnivore's random target choice.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Playing
{
    static GameObject PlayerObj => GameObject.FindGameObjectWithTag("Player");

    void StartWorld(string scene = "main")
    {
        // The first test shows that time stays frozen for four frames, so five frames are enough
        // for the world to be running.
        Start(scene);
        Do("frames 5");
    }

    // Leaves one plant-eater, of the given mass, where it is put, facing along +z; the carnivore and the player
    // stay wherever the test puts them.
    static Dinosaur OnePlantEater(Vector3 position, float mass)
    {
        GameObject[] plantEaters = GameObject.FindGameObjectsWithTag("dinosaur");
        foreach (GameObject other in plantEaters.Skip(1)) Object.Destroy(other);
        Dinosaur dinosaur = plantEaters[0].GetComponent<Dinosaur>();
        dinosaur.GetComponent<Rigidbody>().mass = mass;
        Place(dinosaur, position, 0);
        return dinosaur;
    }

    static void Place(Component animal, Vector3 position, float yaw)
    {
        animal.transform.position = position;
        animal.transform.rotation = Quaternion.Euler(0, yaw, 0);
        // Patrol restarts at time 0 with a change time of 100 and no turn, so a placed walker
        // keeps its given yaw during the test.
        if (animal is Animal walker)
        {
            walker.status = Animal.Status.patrol;
            walker.time = 0;
            walker.patrolRestChangeTime = 100;
            walker.patrolRestChangeRot = 0;
        }
    }

    static GameObject UnderProbe(string tag)
    {
        GameObject prey = GameObject.FindGameObjectWithTag(tag);
        // The prey goes to the x and z of the player's raycastObj at height 1, where the bite
        // looks for it.
        Vector3 probe = PlayerObj.GetComponent<Player>().raycastObj.position;
        prey.transform.position = new Vector3(probe.x, 1, probe.z);
        return prey;
    }

    // The flag that the carnivore gives obj over many random picks, or null when it never picks it.
    static int? FlagFor(Carnivorous carnivore, GameObject obj) =>
        Enumerable.Range(0, 40).Select(_ => carnivore.GetTargetAnimal()).Where(t => t != null && t.obj == obj).Select(t => (int?)t.flag).Distinct().SingleOrDefault();

    [Fact]
    public void WorldFillsEveryPointWithTimeFrozenUntilAllStand()
    {
        Start("main");
        Do("frames 4");
        // Time.timeScale is still 0 after four frames and becomes 1 on the fifth.
        Assert.Equal(0, Time.timeScale);
        Do("frames 1");
        Assert.Equal(1, Time.timeScale);
        Vector3[] points = Enumerable.Range(0, 4).Select(i => GameObject.Find("point" + i).transform.position).ToArray();
        // Plant-eaters stand at point0 to point3 in that order, and there is exactly one
        // carnivore.
        Assert.Equal(points, GameObject.FindGameObjectsWithTag("dinosaur").Select(d => d.transform.position));
        Assert.Equal(GameObject.Find("PointCarnivory").transform.position, Assert.Single(GameObject.FindGameObjectsWithTag("carnivorous")).transform.position);
        GameObject[] flyers = GameObject.FindGameObjectsWithTag("flyer");
        Assert.Equal(new[] { 0f, 30f }, flyers.Select(f => f.transform.position.x));
        Assert.All(flyers, f => Assert.InRange(f.transform.position.y, 20, 300));
        // RandomAllAnimal can return null, which is filtered out, and over 60 draws it reaches all
        // three tags. RandomCarnivore never yields a plant-eater.
        Assert.Equal(new[] { "carnivorous", "dinosaur", "Player" }, Enumerable.Range(0, 60).Select(_ => InitScene.RandomAllAnimal()?.tag).Where(t => t != null).Distinct().OrderBy(t => t));
        Assert.Equal(new[] { "carnivorous", "Player" }, Enumerable.Range(0, 30).Select(_ => InitScene.RandomCarnivore().tag).Distinct().OrderBy(t => t));
    }

    [Fact]
    public void PlayerStandsAtTheCameraRunsWhereTheHeadLooksAndRests()
    {
        Start("velociraptor");
        Assert.Equal("velociraptor", PlayerObj.name);
        // Before any frame runs, the player is already named after the scene and stands at (0, 1,
        // 0).
        Assert.Equal(new Vector3(0, 1, 0), PlayerObj.transform.position);
        StartWorld("velociraptor");
        Do("look point1", "frames 1");
        // Looking at point1 turns the player to a yaw of 45 degrees.
        Assert.Equal(45, PlayerObj.transform.eulerAngles.y, 1);
        Assert.Contains("playing run", Do("down RunButton", "frames 25", "show velociraptor"));
        Vector3 position = PlayerObj.transform.position;
        // At yaw 45 the run follows the x = z diagonal. An x of 2.5 to 3 after 25 frames is about
        // 3.5 to 4.2 units of travel.
        Assert.Equal(position.x, position.z, 2);
        Assert.InRange(position.x, 2.5f, 3);
        Assert.Contains("playing idle", Do("up RunButton", "frames 60", "show velociraptor"));
        Assert.Equal(position, PlayerObj.transform.position);
        // After the run stops the player stays put, and the camera sits on the player's position.
        Assert.Equal(position, GameObject.Find("Dive_Camera").transform.position);
    }

    [Fact]
    public void LevelComesFromTheSavedExpWithItsModelLabelAndBar()
    {
        // 150 exp gives level 2, shown with the dilophosaurus model and a quarter-full bar. 500
        // exp gives level 3, tyrannosaurus and a full bar.
        PlayerPrefs.SetInt("exp", 150);
        StartWorld();
        Assert.Equal("dilophosaurus", PlayerObj.name);
        Assert.Equal("2", Text("labelLevel"));
        Assert.Equal(0.25f, GameObject.Find("green").transform.localScale.x);

        PlayerPrefs.SetInt("exp", 500);
        StartWorld();
        Assert.Equal("tyrannosaurus", PlayerObj.name);
        Assert.Equal("3", Text("labelLevel"));
        Assert.Equal(1f, GameObject.Find("green").transform.localScale.x);
    }

    [Fact]
    public void BiteEatsThePreyUnderTheProbeRaisingExpAndSwappingTheModel()
    {
        PlayerPrefs.SetInt("exp", 60);
        StartWorld();
        GameObject prey = UnderProbe("dinosaur");
        prey.GetComponent<Rigidbody>().mass = 80;
        Do("send RunButton Bite", "frames 1");
        // The prey reference is kept. Unity's overloaded == reports the destroyed object as null.
        Assert.True(prey == null);
        Assert.Equal(60 + prey.GetComponent<Dinosaur>().exped, PlayerPrefs.GetInt("exp", 0));
        Assert.Equal("dilophosaurus", PlayerObj.name);
        Assert.Equal("2", Text("labelLevel"));
        // After the model swap, the camera's RotAsVR follows the new player transform.
        Assert.Same(PlayerObj.transform, GameObject.Find("Dive_Camera").GetComponent<RotAsVR>().trans);
    }

    [Fact]
    public void OnlyFoodIsEatenHeavyPlantEatersAndStrongerCarnivoresAreNot()
    {
        StartWorld();
        GameObject prey = UnderProbe("dinosaur");
        // A plant-eater of mass 101 is too heavy to eat. The bite neither removes it nor leaves
        // the player attacking.
        prey.GetComponent<Rigidbody>().mass = 101;
        Do("send RunButton Bite", "frames 1");
        Assert.False(prey == null);
        Assert.False(PlayerObj.GetComponent<Player>().isAttack);
        Object.Destroy(prey);

        GameObject carnivore = UnderProbe("carnivorous");
        Do("send RunButton Bite", "frames 1");
        Assert.False(carnivore == null);
        // The carnivore survives one bite at its starting attack, but with attack 49 the next bite
        // eats it, and exp ends at 120.
        carnivore.GetComponent<Carnivorous>().attack = 49;
        Do("send RunButton Bite", "frames 1");
        Assert.True(carnivore == null);
        Assert.Equal(120, PlayerPrefs.GetInt("exp", 0));
    }

    [Fact]
    public void CarnivoreChasesAndEatsAPlantEaterAhead()
    {
        StartWorld();
        // The prey starts 25 units ahead and 5 to the side of the carnivore, and must be gone
        // within 300 frames.
        Dinosaur prey = OnePlantEater(new Vector3(-115, 1, 25), 80);
        Place(Find<Carnivorous>("allosaurus"), new Vector3(-120, 1, 0), 0);
        Do("frames 300");
        Assert.True(prey == null);
    }

    [Fact]
    public void CarnivoreHuntsWeakerAndFleesStrongerAnimalsAheadOrClose()
    {
        StartWorld();
        Dinosaur plantEater = OnePlantEater(new Vector3(-150, 1, 30), 150);
        Carnivorous carnivore = Find<Carnivorous>("allosaurus");
        Place(carnivore, new Vector3(-150, 1, 0), 0);
        Player player = PlayerObj.GetComponent<Player>();
        player.transform.position = new Vector3(-145, 1, 20);
        Assert.Equal(TargetAnimal.FLAG_FOOD, FlagFor(carnivore, player.gameObject));
        // A plant-eater of mass 150 is food, while at 151 the carnivore never picks it.
        Assert.Equal(TargetAnimal.FLAG_FOOD, FlagFor(carnivore, plantEater.gameObject));
        plantEater.GetComponent<Rigidbody>().mass = 151;
        Assert.Null(FlagFor(carnivore, plantEater.gameObject));

        player.attack = 70;
        // A player with attack 70 is an enemy and sets escapeChangeRot to -90. At attack 60 the
        // player is neither food nor enemy.
        Assert.Equal(TargetAnimal.FLAG_ENEMY, FlagFor(carnivore, player.gameObject));
        Assert.Equal(-90, carnivore.escapeChangeRot);
        player.attack = 60;
        Assert.Null(FlagFor(carnivore, player.gameObject));
        player.attack = 70;
        player.transform.position = new Vector3(-150, 1, -20);
        // The same enemy 20 units behind is ignored, but 5 units behind it still counts.
        Assert.Null(FlagFor(carnivore, player.gameObject));
        player.transform.position = new Vector3(-150, 1, -5);
        Assert.Equal(TargetAnimal.FLAG_ENEMY, FlagFor(carnivore, player.gameObject));

        // An enemy that is destroyed while the carnivore flees ends the escape.
        Assert.Contains(Enumerable.Range(0, 60), _ => { Do("frames 1"); return carnivore.status == Animal.Status.escape; });
        Object.Destroy(player.gameObject);
        Do("frames 1");
        Assert.Equal(Animal.Status.patrol, carnivore.status);
    }

    [Fact]
    public void PlantEaterFleesOnlyAHunterThatCanEatItTurningAway()
    {
        StartWorld();
        // The carnivore is sent to a far corner, so only the player, 5 units to the side, can be
        // the hunter.
        Place(Find<Carnivorous>("allosaurus"), new Vector3(-190, 1, 190), 0);
        PlayerObj.transform.position = new Vector3(5, 1, 0);
        Dinosaur dinosaur = OnePlantEater(new Vector3(0, 1, -20), 101);
        // At mass 101 the plant-eater keeps patrolling, while at 100 it flees and turns to a yaw
        // between 270 and 359.
        Do("frames 20");
        Assert.Equal(Animal.Status.patrol, dinosaur.status);

        dinosaur.GetComponent<Rigidbody>().mass = 100;
        Do("frames 20");
        Assert.Equal(Animal.Status.escape, dinosaur.status);
        Assert.InRange(dinosaur.transform.eulerAngles.y, 270, 359);
        Object.Destroy(dinosaur.enemy);
        Do("frames 1");
        Assert.Equal(Animal.Status.patrol, dinosaur.status);
    }

    [Fact]
    public void WaterAndOtherDinosaursStopAWalk()
    {
        StartWorld();
        Dinosaur[] dinosaurs = GameObject.FindGameObjectsWithTag("dinosaur").Select(d => d.GetComponent<Dinosaur>()).ToArray();
        Dinosaur dinosaur = dinosaurs[0];
        Place(dinosaur, new Vector3(-30, 1, 0), 0);
        Assert.True(dinosaur.IsForwardCanGo());
        Place(dinosaurs[1], new Vector3(-30, 1, 3), 0);
        // A second dinosaur 3 units ahead blocks the way that was open before.
        Assert.False(dinosaur.IsForwardCanGo());

        Place(dinosaur, new Vector3(58, 1, 0), 90);
        Do("frames 1");
        Assert.Equal(Animal.Status.rest, dinosaur.status);
        // Facing +x at x 58, the dinosaur rests after one frame without moving.
        Assert.Equal(new Vector3(58, 1, 0), dinosaur.transform.position);
    }

    [Fact]
    public void FlyerPatrolsAboveItsHeightLimitAndHoldsStillBelowIt()
    {
        StartWorld();
        FlyDinosaur flyer = Find<FlyDinosaur>("pteranodon");
        Place(flyer, new Vector3(0, 25, 0), 0);
        Do("frames 10");
        // At height 25 the flyer moves 1 unit along +z in 10 frames. At 15 it does not move.
        Assert.Equal(new Vector3(0, 25, 1), flyer.transform.position);
        Place(flyer, new Vector3(0, 15, 0), 0);
        Do("frames 10");
        Assert.Equal(new Vector3(0, 15, 0), flyer.transform.position);
    }
}
