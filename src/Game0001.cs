/*
 * Runs a picking quiz over dinosaurs. Prefabs from Config.downLoadPrefabs are appended to the
 * inspector-assigned dinos array. Each round hides every dino, places a random distinct subset at
 * the points transforms and makes one of them rightObj, whose name becomes the question. Right and
 * Wrong update the score text and, once queIndex reaches queCount, show the final percentage
 * screen. Otherwise they show the YObj or NObj feedback, and AfterRightClick or AfterWrongClick
 * hide it and start the next round.
 */
using UnityEngine;

public class Game0001 : MonoBehaviour {
    public bool isOk = true;
    public static Game0001 instance;
    public Dinosaur2[] dinos;
    public Transform[] points;
    public GameObject rightObj;
    public TextMesh tmShowQues;
    public TextMesh tmShowResult;
    public int rightCount;
    public int queCount=10;
    public int queIndex;
    public GameObject YObj;
    public GameObject NObj;
    public float clickInteval = 0.5f;
    public float clickTime;
    public GameObject lastObj;
    public TextMesh tmLast;
    public GameObject[] notLast;
	// Use this for initialization
	void Start () {
        // Other components reach Right, Wrong and the After methods through this static; it stays
        // null until Start runs.
        instance = this;
        // Loading must come before RandomDinos because the first round already picks from the
        // combined array; downloaded entries land after the inspector ones.
        LoadDownLoadSource();
        RandomDinos();
	}
    public void LoadDownLoadSource()
    {
        for (int i = 0; i < Config.downLoadPrefabs.Count; i++)
        {
            GameObject obj = GameObject.Instantiate(Config.downLoadPrefabs[i], Vector3.zero, Quaternion.identity) as GameObject;
            DinosAbundle dAbundle = obj.GetComponent<DinosAbundle>();
            Dinosaur2[] temp = dinos;
            // Grows the array by one per prefab, copying the old entries across; e.g. 3 inspector
            // dinos plus 2 downloads end with length 5, the downloads at indexes 3 and 4.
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
            // Only the height comes from the bundle here; RandomDinos later replaces x and z with
            // a point's position.
            d.obj.transform.position = new Vector3(0, dAbundle.game0001_height, 0);
            d.anims = new string[] { dAbundle.anim0 };

            // Every entry starts hidden so that only the ones RandomDinos picks are visible.
            d.obj.SetActive(false);

            dinos[dinos.Length - 1] = d;
        }
    }
	// Update is called once per frame
	void Update () {
        clickTime += Time.deltaTime;
	}
    public void AfterRightClick()
    {
        RandomDinos();
        YObj.SetActive(false);
    }
    public void AfterWrongClick()
    {
        RandomDinos();
        NObj.SetActive(false);
    }
    public void LastUI()
    {
        // The cast to float avoids integer division, and (int) then truncates; e.g. 2 right of 3
        // gives 66.67, shown as 66.
        float ri = (float)rightCount / queCount * 100;
        tmLast.text = "正确率：" + (int)ri + "%";
        for (int i = 0; i < notLast.Length; i++)
        {
            notLast[i].SetActive(false);
        }
        lastObj.SetActive(true);
    }
    public void Right()
    {
        rightCount++;
        tmShowResult.text = "正确率 " + rightCount + "/" + queCount;
       
        // RandomDinos has already counted the round being answered, so with queCount 10 the answer
        // given while queIndex is 10 ends the quiz instead of showing feedback.
        if (queIndex >= queCount)
        {
            LastUI();
        }
        else
        {
            YObj.SetActive(true);
        }
    }
    public void Wrong()
    {
        tmShowResult.text = "正确率 " + rightCount + "/" + queCount;
        if (queIndex >= queCount)
        {
            LastUI();
        }
        else
        {
            NObj.SetActive(true);
        }
    }
    public void RandomDinos()
    {
        isOk = true;
        for (int i = 0; i < dinos.Length; i++)
        {
            if (dinos[i].obj.activeSelf)
            {
                dinos[i].obj.SetActive(false);
            }
        }
        // Picks as many distinct dino indexes as there are points, or fewer when there are fewer
        // dinos; e.g. 6 dinos and 3 points could give {4,0,2}, and ints[i] is placed at points[i].
        int[] ints = RandomInt(dinos.Length, Mathf.Min(dinos.Length, points.Length));
        for (int i = 0; i < ints.Length; i++)
        {
            int d = ints[i];
            Vector3 pos = dinos[d].obj.transform.position;
            // Keeps the height set at load and takes only x and z from the point.
            dinos[d].obj.transform.position = new Vector3(points[i].position.x, pos.y, points[i].position.z);
            dinos[d].obj.SetActive(true);
        }
        // The answer is drawn from the placed indexes, so it is always a visible dino.
        int rand = ints[Random.Range(0, ints.Length)];
        rightObj = dinos[rand].obj;
        tmShowQues.text = "选择正确的恐龙:" + dinos[rand].name;
        queIndex++;
    }
    /// <summary>
    /// Returns n distinct values in [0, count) by rejection: each draw is compared with those kept
    /// so far and redrawn on a repeat, so draws slow down as n nears count. n greater than count
    /// returns null because that many distinct values cannot exist.
    /// </summary>
    public int[] RandomInt(int count, int n)
    {
        if (n > count)
        {
            return null;
        }
        
            int[] randResult = new int[n];
            randResult[0] = Random.Range(0, count);
            int i = 1; //当前已获取的个数
            while (i < n)
            {
                int rand = Random.Range(0, count);
                bool isExist = false; //判断随机数是否已经存在
                for (int j = 0; j < i; j++)
                {
                    if (rand == randResult[j])
                    {
                        isExist = true;
                        break;
                    }
                }
                //若随机数若存在，重新循环，否则加入
                if (!isExist)
                {
                    randResult[i] = rand;
                }
                else
                {
                    // Skipping i++ leaves the same slot to be filled by the next draw.
                    continue;
                }

                i++;
            }
            return randResult;
    }
}
