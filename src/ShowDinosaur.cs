/*
 * Browses dinosaurs one at a time. Downloaded prefabs are appended to the inspector entries, only
 * the entry at index is active, and its facts appear on tmShowLabel. Pre and Next step the index,
 * clamped at both ends. In VR mode, Update maps horizontal input to them and Fire1 to a random
 * animation, at most once per cool interval. Update also restarts the entry's first listed clip
 * whenever the current animation has stopped.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[AddComponentMenu("dinosaur/ShowDinosaur")]
public class ShowDinosaur : MonoBehaviour {
    public Dinosaur2[] dinos;
    public static ShowDinosaur instance;
    private int index;
    private Animation nowAni;
    public TextMesh tmShowLabel;
    private float cool = 0.5f;
    public float time;
    public Transform abundleVector;
	// Use this for initialization
	void Start () {
        // Init runs before downloads are appended, so the first entry shown is dinos[0] from the
        // inspector.
        Init();
        LoadDownLoadSource();
	}
    [ContextMenu("添加恐龙")]
    public void Init()
    {
        instance = this;
        // With index 0, Pre clamps back to 0, so this just activates and labels the first entry
        // and sets nowAni.
        Pre();

    }
    public void LoadDownLoadSource()
    {
        for (int i = 0; i < Config.downLoadPrefabs.Count; i++)
        {
            GameObject obj = GameObject.Instantiate(Config.downLoadPrefabs[i],abundleVector.position,Quaternion.identity) as GameObject;
            DinosAbundle dAbundle = obj.GetComponent<DinosAbundle>();
            Dinosaur2[] temp = dinos;
            dinos = new Dinosaur2[temp.Length + 1];
            for (int j = 0; j < temp.Length; j++)
            {
                dinos[j] = temp[j];
            }
            Dinosaur2 d = new Dinosaur2();
            d.obj = obj;
            d.name = dAbundle.name;
            d.age = dAbundle.age;
            d.length = dAbundle.length;
            d.weight = dAbundle.weight;
            d.food = dAbundle.food;
            d.introduction = dAbundle.introduction;
            d.obj.transform.rotation = dAbundle.rotQua;
            // The bundle's own position replaces the abundleVector spawn point used at
            // instantiation.
            d.obj.transform.position = dAbundle.pos;
            d.anims = new string[] { dAbundle.anim0 };
            // Uses the same index i as the prefab list, relying on InitApp appending each prefab
            // and its video URL together.
            d.vedioUrl = Config.downLoadVedios[i];
            d.obj.SetActive(false);

            dinos[dinos.Length - 1] = d;
        }
    }

    public void Rot()
    {
        // iTween's RotateBy counts the amount in full turns, so 0.1 on y turns the dinosaur 36
        // degrees over one second.
        iTween.RotateBy(dinos[index].obj, new Vector3(0,0.1f,0),1);
    }
    public void ShowVedio()
    {
        string path = dinos[index].vedioUrl;
        if (path != null && path != string.Empty)
        {
            // CancelOnInput lets a tap end the movie.
            Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
    }
    public void NextAnim()
    {
        Animation ani = dinos[index].obj.GetComponent<Animation>();
        System.Collections.ArrayList names = new System.Collections.ArrayList();
        foreach (AnimationState state in ani)
        {
            names.Add(state.clip.name);
        }
        // Picks a random clip; if it is already playing, it draws once more and plays that result,
        // even if it is the same clip.
        int nameIndex = Random.Range(0, names.Count);
        string playName = (string)names[nameIndex];
        if (!ani.IsPlaying(playName))
        {
            
            ani.Play(playName);
        }
        else
        {
            int j = Random.Range(0, names.Count);
            playName = (string)names[j];
            ani.Play(playName);
        }
    }
    void ChangeAni()
    {

    }

	public void Pre()
    {

        dinos[index].obj.SetActive(false);
        // Clamped at 0, so Pre on the first entry just shows it again.
        index--;
        if (index < 0)
        {
            index = 0;
        }
        dinos[index].obj.SetActive(true);
        nowAni = dinos[index].obj.GetComponent<Animation>();
        tmShowLabel.text = dinos[index].name + "\n生活年代:" + dinos[index].age + "\n体长:" + dinos[index].length + "\n体重:" + dinos[index].weight + "\n食性:" + dinos[index].food;
    }

    public void Next()
    {
        dinos[index].obj.SetActive(false);
        index++;
        if (index >= dinos.Length)
        {
            index = dinos.Length - 1;
        }
        dinos[index].obj.SetActive(true);
        nowAni = dinos[index].obj.GetComponent<Animation>();
        tmShowLabel.text = dinos[index].name + "\n生活年代:" + dinos[index].age + "\n体长:" + dinos[index].length + "\n体重:" + dinos[index].weight + "\n食性:" + dinos[index].food;
    }
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        // Each handled input resets time, so holding an axis steps roughly once every cool seconds
        // (0.5 by default).
        if (time > cool)
        {
            if (Config.isVr)
            {
                if (Input.GetAxis("Horizontal") < 0)
                {
                    Pre();
                    time = 0;
                }
                else if (Input.GetAxis("Horizontal") > 0)
                {
                    Next();
                    time = 0;
                }
                else if (Input.GetAxis("Fire1") > 0)
                {
                    NextAnim();
                    time = 0;
                }
                else
                {

                }
            }
            // Runs outside VR too. A stopped clip replays the first anims entry and resets time,
            // so input then waits another cool interval.
            if (!nowAni.isPlaying)
            {
                nowAni.Play(dinos[index].anims[0]);
                time = 0;
            }
        }
	}
}
