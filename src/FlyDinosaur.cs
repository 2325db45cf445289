/*
 * Runs a flying animal between patrol and rest by overriding the Animal hooks, with no enemy
 * check; the escape hook only sets the run clip. Patrol turns by the pending rotation and moves
 * forward only while IsForwardCanGo holds.
 */
using UnityEngine;

public class FlyDinosaur : Animal {

    public Transform raycastObj;
    public AudioSource audioSource;
    public AudioClip audioWhenPatrol;
    public float  minY = 20; 

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    public override void PatrolAction () {

		this.GetComponent<Animation>().clip = playerAction.walk;
		this.GetComponent<Animation>().Play ();
		// Turns in rotSpeed times deltaTime steps until less than 0.1 degrees remain, then clears
		// the remainder.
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
    public void PlayPatrolSound()
    {
        // Integer Random.Range gives 1 to 9, so only 1 and 2 pass, a 2 in 9 chance per call.
        if (Random.Range(1, 10) < 3)
        {
            audioSource.clip = audioWhenPatrol;
            audioSource.Play();
        }
    }
	public override void RestAction () {
		this.GetComponent<Animation>().clip = playerAction.idle;
		this.GetComponent<Animation>().Play ();
		//休息应该播放的动画，一般来说都是idle动画

	}
	public override void EscapeAction () {
		this.GetComponent<Animation>().clip = playerAction.run;

	}
	public override void ChaseAction () {

	}
    public override void ChaseChange()
    {
    }
	public  override void EscapeChange () {

	}
    public override void PatrolChange() {
        // When the timer runs out, patrol always renews as patrol with a new heading and a 15 to
        // 20 second limit; no branch here leads to rest.
        if (time > patrolRestChangeTime)
        {

            time = 0;
            status = Status.patrol;
            PlayPatrolSound();
            patrolRestChangeRot = Random.Range(-180f, 180f);
            patrolRestChangeTime = Random.Range(15f, 20f);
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
				status = Status.rest;
                patrolRestChangeTime = Random.Range(3f, 5f);
			}
		}
	}


	private void Go() {
		if (IsForwardCanGo ()) {
          
            // When blocked, the flyer neither moves nor changes status, so it keeps turning in
            // place while rotation is pending.
            transform.Translate(Vector3.forward * Time.deltaTime * playerAction.walkSpeed);
		} else {
        }
    }


    public bool IsForwardCanGo()
    {

        if (raycastObj == null)
            return true;
        RaycastHit hit;
        GameObject obj = null;
        // Height is the body's own y, not the hit point, and the ray only has to hit something.
        // With the default minY of 20, the flyer stops below 20 units or with nothing underneath.
        float y =  this.transform.position.y;
        if (Physics.Raycast(raycastObj.position, -Vector3.up, out hit))
        {
            obj = hit.collider.gameObject;
          

        }
        if (obj == null)
            return false;
        if (y< minY)
            return false;

  
        return true;
    }
}
