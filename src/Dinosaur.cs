/*
 * Runs a ground animal through patrol, rest and escape by overriding the Animal hooks. The Change
 * methods pick the next status and reset the shared time counter. The Action methods play the
 * matching clip, turn by a pending rotation and move. PatrolChange and RestChange store the result
 * of GetEnemy in enemy, and EscapeChange reads that field through IsEnemyAround to decide when the
 * flight ends.
 */
using UnityEngine;

public class Dinosaur : Animal {

	public Transform raycastObj;
	public float minY = 0.5f;

    public int exped = 100;

    public float minEscapeDistance = 10.0f;
    public float maxEscapeDistance = 100.0f;

    public bool isFoward = true;

    public AudioSource audioSource;
    public AudioClip audioWhenPatrol ;
    public GameObject enemy;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayPatrolSound()
    {
        // Integer Random.Range(1, 10) returns 1 to 9, so this test passes on every call.
        if (Random.Range(1, 10) < 20)
        {
            audioSource.clip = audioWhenPatrol;
            audioSource.Play();
        }
    }

	public override void PatrolAction () {

		this.GetComponent<Animation>().clip = playerAction.walk;
		this.GetComponent<Animation>().Play ();
		// Works off the pending turn in steps of rotSpeed times deltaTime, moving
		// patrolRestChangeRot toward zero. For example, rotSpeed 90 and deltaTime 0.02 give 1.8
		// degrees a step, so a 90 degree turn takes 50 calls; under 0.1 the rest is cleared.
		// Turning and walking happen in the same call.
		if (Mathf.Abs(patrolRestChangeRot) >0.1f) {
			if (patrolRestChangeRot > 0) {
				float delta = playerAction.rotSpeed * Time.deltaTime;
				transform.Rotate(new Vector3 (0, delta, 0));
				patrolRestChangeRot -= delta;
			
			} else {
				float  delta = playerAction.rotSpeed * Time.deltaTime;
				transform.Rotate(new Vector3 (0, -delta, 0));
				patrolRestChangeRot += delta;
			}
		}
	
		else {
			patrolRestChangeRot = 0;
		}
		Go ();	
	}

	public override void RestAction () {
		this.GetComponent<Animation>().clip = playerAction.idle;
		this.GetComponent<Animation>().Play ();
		//休息应该播放的动画，一般来说都是idle动画

	}
	public override void EscapeAction () {

		this.GetComponent<Animation> ().clip = playerAction.run;
		this.GetComponent<Animation> ().Play ();

		// Uses the same stepped turn, but on escapeChangeRot, which GetEnemy sets to plus or minus
		// 90 only for a hunter beyond minEscapeDistance.
		if (Mathf.Abs(escapeChangeRot) >0.1f) {
			if (escapeChangeRot > 0) {
				float delta = playerAction.rotSpeed * Time.deltaTime;
				transform.Rotate(new Vector3 (0, delta, 0));
				escapeChangeRot -= delta;

			} else {
				float  delta = playerAction.rotSpeed * Time.deltaTime;
				transform.Rotate(new Vector3 (0, -delta, 0));
				escapeChangeRot += delta;
			}
		}

		else {
			escapeChangeRot = 0;
		}

		Run ();

	}
	public override void ChaseAction () {
	
	}

    public override void ChaseChange()
    {
    }
	public  override void EscapeChange () {
		// Leaves escape once the enemy is gone or at least maxEscapeDistance away, then picks a new
		// heading and a 15 to 20 second patrol.
		if (!IsEnemyAround ()) {
			time = 0;
			status = Status.patrol;
            PlayPatrolSound();
            patrolRestChangeRot = Random.Range(-180f, 180f);
			patrolRestChangeTime = Random.Range(15f, 20f);
		}
	}
    public override void PatrolChange() {
        if (time > patrolRestChangeTime)
        {
            
            time = 0;
            // Integer Random.Range excludes the max, so rand is 0 or 1, an even split between
            // patrol and rest.
            int rand = Random.Range(0, 2);
            if (rand == 0)
            {
                status = Status.patrol;
                PlayPatrolSound();
                patrolRestChangeRot = Random.Range(-180f, 180f);
                patrolRestChangeTime = Random.Range(15f, 20f);
            }
            else if (rand == 1)
            {
                status = Status.rest;
                patrolRestChangeRot = 0;
                patrolRestChangeTime = Random.Range(3f, 5f);
            }
        }

        // Runs after the timer branch, so a hunter found here overrides the status just chosen.
        enemy = GetEnemy();
        if (enemy != null)
        {
            time = 0;
            status = Status.escape;
        }
    }
	public override void  RestChange() {
		if (time > patrolRestChangeTime)//休素完了
		{
            
			time = 0;
            int rand = Random.Range(0, 2);
			if (rand == 0)
			{
				status = Status.patrol;//状态机 
                PlayPatrolSound();
                patrolRestChangeRot = Random.Range(-180f, 180f);
				patrolRestChangeTime = Random.Range(15f, 20f);
			}
			else if (rand == 1)
			{
				// Staying in rest only renews the timer and leaves patrolRestChangeRot as it is.
				status = Status.rest;
                patrolRestChangeTime = Random.Range(3f, 5f);
			}
		}

		enemy = GetEnemy ();
		if (enemy != null) {
			time = 0;
			status = Status.escape;
		}

	}

	private void Go() {
		if (IsForwardCanGo ()) {
            transform.Translate(Vector3.forward * Time.deltaTime * playerAction.walkSpeed);
        } else {
            // Time is not reset here, so the new 3 to 5 second rest can end on the next RestChange
            // if time already exceeds it.
            status = Status.rest;
            patrolRestChangeTime = Random.Range(3f, 5f);
        }
    }
	private void Run() {
        if (IsForwardCanGo ())
        {
            transform.Translate(Vector3.forward * Time.deltaTime * playerAction.runSpeed);
        } else {
            // Because Run falls back to rest as Go does, a blocked escape also ends in rest.
            status = Status.rest;
            patrolRestChangeTime = Random.Range(3f, 5f);
        }

    }




	public bool IsForwardCanGo() {
        
		if (raycastObj == null)
			return true;
		RaycastHit hit;
		GameObject obj = null;
		float y = 0;
		// Casts straight down from raycastObj. A miss leaves y at 0, which fails the default minY
		// of 0.5, so no ground and low ground both block.
		if (Physics.Raycast(raycastObj.position, - Vector3.up, out hit))
		{
			obj = hit.collider.gameObject;
			y = hit.point.y;
		}
        if (y < minY)
            return false;

		if (obj.tag == "dinosaur")
		return  false;
		return true;
	}

	public GameObject GetEnemy() {

        GameObject hunter = InitScene.RandomCarnivore();//全场随机刷取敌人

		if (hunter == null) {
			return null;
		}

		float hunterMaxFood = 0;
		if (hunter.tag == "Player") {
			Player player = hunter.GetComponent<Player>();
			hunterMaxFood = player.maxFood;
		} else if (hunter.tag == "carnivorous") {
			Carnivorous carnivorous = hunter.GetComponent<Carnivorous>();
			hunterMaxFood = carnivorous.maxFood;
		}


        // Flees only from a target whose maxFood is at least this body's mass, and other tags
        // leave hunterMaxFood at 0. Inside minEscapeDistance it flees whatever the facing,
        // without setting escapeChangeRot.
        if (hunterMaxFood >= this.GetComponent<Rigidbody>().mass)
		{
			//距离
			if (Vector3.Distance (gameObject.transform.position, hunter.transform.position) < minEscapeDistance) {
                //变成逃跑咯
                return hunter;

			}

			// Between the two distances, the hunter counts only on the side isFoward selects: d,
			// the dot of forward and the offset, is at least 0 when the hunter is ahead and at
			// most 0 when it is behind.
			if (Vector3.Distance (gameObject.transform.position, hunter.transform.position) < maxEscapeDistance) {

				Vector3 tmp = hunter.transform.position - transform.position;
					

				float d = Vector3.Dot (transform.forward, tmp);//点乘

				if (isFoward == true) {
					if (d >= 0)
					{

						// The y of this cross product is positive when the hunter is to the right,
						// and -90 turns left. For example, forward (0,0,1) with offset (5,0,5)
						// gives d 5 and y 5, so escapeChangeRot becomes -90.
						float R = Vector3.Cross(transform.forward, tmp).y; 

						if (R> 0)//左转
						{
							escapeChangeRot = -90;
						}
						else//向右转
						{
							escapeChangeRot = 90;
						}
                        return hunter;
                    }
				}
				else {
					if (d <= 0)
					{

						float R = Vector3.Cross(transform.forward, tmp).y; 

						if (R > 0)//右转
						{
							escapeChangeRot =90 ;
						}

						else//左转
						{
							escapeChangeRot =-90 ;
						}
                        return hunter;
                    }
				}

			}

		}
		// A hunter that is too far, fails the facing test, or has maxFood below this mass gives
		// null.
		return null;
	}


	/// <summary>
	/// Measures the stored enemy's current position instead of calling GetEnemy; a null enemy
	/// counts as gone.
	/// </summary>
	public bool IsEnemyAround() {
		if (enemy != null && Vector3.Distance (gameObject.transform.position, enemy.transform.position) < maxEscapeDistance)
		{
			return true;
		}
		return false;

	}
}
