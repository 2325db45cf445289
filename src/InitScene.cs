/*
 * Spawns one random carnivore prefab at the object named PointCarnivory. It then places ground
 * dinosaurs, one per frame, across points, with game time paused until all are placed. Flyers are
 * placed one per frame across flyerPoints. The static carnivores cache backs the static
 * random-target helpers, so it must be refreshed whenever a carnivore is replaced.
 */
using UnityEngine;

public class InitScene : MonoBehaviour {
    public int count = 10;
    private int i = 0;
    public GameObject[] dinosaurPrefabs;
    public Transform[] points;

    public GameObject[] carnivoryPrefabs;
    public int carnivoryCount = 1;

    public GameObject[] flyerPrefabs;
    public int flyerCount = 10;
    public Transform[] flyerPoints;
    private int flyi = 0;

    public static GameObject[] carnivores;

    void Start()
    {
        // The inspector values of count and flyerCount are replaced, so each point gets exactly
        // one spawn.
        count = points.Length;
        flyerCount = flyerPoints.Length;

        Transform point = GameObject.Find("PointCarnivory").transform;
        
        GameObject prefab = carnivoryPrefabs[Random.Range(0, carnivoryPrefabs.Length)];
        GameObject.Instantiate(prefab, point.position, point.rotation);
        // Refreshes after the Instantiate call so the cache can include the new carnivore if its
        // prefab carries the tag.
        RefreshCarnivores();
    }

    public void RefreshCarnivores()
    {
        carnivores = GameObject.FindGameObjectsWithTag("carnivorous");
    }

    public static GameObject RandomAllAnimal()
    {
        
        // The integer Range excludes its max, so 0, 1 and 2 each have a one-in-three chance;
        // branch 2 returns null when no dinosaur exists.
        int random = Random.Range(0, 3);
        
        if (random == 0)
        {
            return GameObject.FindGameObjectWithTag("Player");
        }
        else if (random == 1)
        {
            return carnivores[Random.Range(0, carnivores.Length)];
        }
        else if (random == 2)
        {
        
            GameObject[] dinosaurs = GameObject.FindGameObjectsWithTag("dinosaur");
        
            if(dinosaurs != null && dinosaurs.Length>0)
                return dinosaurs[Random.Range(0, dinosaurs.Length)];
        }
        
        return null;

    }

    public static GameObject RandomCarnivore()
    {
        // Gives an even chance between the player and a cached carnivore.
        int random = Random.Range(0, 2);

        if (random == 0)
        {
            return GameObject.FindGameObjectWithTag("Player");
        }
        else
        {
            return carnivores[Random.Range(0, carnivores.Length)];
        }

    }

    void Update()
    {
        // Update still runs while timeScale is 0. i advances only when the point is free, so a
        // blocked point is retried every frame and keeps the pause in place.
        if(i<count)
        {
            Time.timeScale = 0;
            Transform point = points[i];

            if (isGenerate(point))
            {
                GameObject prefab = dinosaurPrefabs[Random.Range(0,dinosaurPrefabs.Length)];
                GameObject.Instantiate(prefab, point.position, point.rotation);
                i++;
            }
        }
        else
        {
            Time.timeScale = 1;
        }

        if (flyi < flyerCount)
        {
            Transform point = flyerPoints[flyi];
            // Keeps the point's x and z but picks a height from 20 to 300.
            Vector3 p = new Vector3(point.position.x, Random.Range(20f, 300f), point.position.z);

            GameObject prefab = flyerPrefabs[Random.Range(0, flyerPrefabs.Length)];

            GameObject.Instantiate(prefab, p, point.rotation);

            flyi++;
        }
        

    }

    /// <summary>
    /// Casts a ray straight down from the point. It returns true when nothing is hit or the hit
    /// object is not tagged dinosaur. For example, a ray that hits terrain gives true, and one that
    /// hits an existing dinosaur gives false.
    /// </summary>
    private bool isGenerate(Transform point)
    {
        RaycastHit raycastHit;
		GameObject go = null;

		if (Physics.Raycast (point.position, -Vector3.up, out raycastHit)) {
			go = raycastHit.collider.gameObject;
			Debug.DrawLine(point.position,raycastHit.point);
		}

		if (go == null || !go.tag.Equals("dinosaur"))
			return true;
		
		return false;
    }

}
