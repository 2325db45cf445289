/*
 * Drives a meat-eating animal through four states (patrol, rest, escape and chase) by overriding
 * paired hooks from Animal. Each *Action method animates and moves the body, and each *Change
 * method chooses the next status. They share time, patrolRestChangeTime, patrolRestChangeRot,
 * escapeChangeRot and targetAnimal: the Change methods and GetTargetAnimal set these values, and
 * the Action methods use them up. Movement always passes through IsForwardCanGo, whose downward
 * ray decides whether a step is allowed.
 */
using UnityEngine;

public class Carnivorous : Animal {
	public Transform raycastObj;
	public AudioSource audioSource;

	public AudioClip audioWhenPatrol;

	/// <summary>
	/// IsForwardCanGo treats a ground hit lower than this height as water and refuses to step onto
	/// it.
	/// </summary>
	public float minY = 0.5f;
	public int exped = 100;
	public int attack;
	/// <summary>
	/// Compared against the Rigidbody mass of a "dinosaur"-tagged object; only masses at or below
	/// this value count as prey.
	/// </summary>
	public float maxFood = 100.0f;		//食物大小限制，这个参数用于判定可以被攻击的食物。

	/// <summary>
	/// An enemy nearer than this triggers escape whatever its direction. Between this and
	/// maxEscapeDistance, only enemies in the half-space chosen by isFoward count.
	/// maxEscapeDistance is also the hunting radius and the distance at which an escape ends.
	/// </summary>
	public float minEscapeDistance = 10.0f; 
	public float maxEscapeDistance = 100.0f;

	public bool isFoward = true;		//如果是true，则只考虑正前方的对象；否则只考虑正后方的对象。

	/// <summary>
	/// Current chase or escape target, set by TargetAnimalEvent and set to null once the target
	/// object is gone.
	/// </summary>
	public TargetAnimal targetAnimal;

	public GameObject enemy;

	void Start() {
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	public void PlayPatrolSound() {
		int rand = Random.Range(1, 10);
		if(rand < 20) {
			audioSource.clip = audioWhenPatrol;
			audioSource.Play();
		}
	} 

	public override void PatrolAction() {
		GetComponent<Animation>().clip = playerAction.walk;
		GetComponent<Animation>().Play();

		// patrolRestChangeRot holds the degrees still to turn, and each frame spends
		// rotSpeed*deltaTime of it. With 30 degrees left, rotSpeed 90 and deltaTime 0.02, the body
		// turns 1.8 degrees per frame, about 17 frames in all. Once less than 0.1 degree is left,
		// the remainder is zeroed.
		if(Mathf.Abs(patrolRestChangeRot)> 0.1f) {
			if(patrolRestChangeRot>0) {
				float disRot = playerAction.rotSpeed*Time.deltaTime;
				this.transform.Rotate(new Vector3(0,disRot,0));
				patrolRestChangeRot -= disRot;
			}
			else {
				float disRot = playerAction.rotSpeed*Time.deltaTime;
				this.transform.Rotate(new Vector3(0,-disRot,0));
				patrolRestChangeRot += disRot;
			}
		}
		else {
			patrolRestChangeRot = 0;
		}
		Go();
	}
	
	public override void RestAction () {
		// Starts idle only when nothing is playing, so a clip already running, such as the attack
		// after a kill, finishes first.
		if(!GetComponent<Animation>().isPlaying) {
			GetComponent<Animation>().clip = playerAction.idle;
			GetComponent<Animation>().Play();
		}
	}

	public override void EscapeAction() {
		GetComponent<Animation>().clip = playerAction.run;
		GetComponent<Animation>().Play();

		// escapeChangeRot comes from GetTargetAnimal as ±90 and is turned off in the same way as
		// the patrol turn, but at run speed.
		if(Mathf.Abs(escapeChangeRot)> 0.1f) {
			if(escapeChangeRot>0) {
				float disRot = playerAction.rotSpeed*Time.deltaTime;
				this.transform.Rotate(new Vector3(0,disRot,0));
				escapeChangeRot -= disRot;
			}
			else {
				float disRot = playerAction.rotSpeed*Time.deltaTime;
				this.transform.Rotate(new Vector3(0,-disRot,0));
				escapeChangeRot += disRot;
			}
		}
		else {
			escapeChangeRot = 0;
		}
		Run();
	}

	public override void ChaseAction() {
		time += Time.deltaTime;
		GetComponent<Animation>().clip = playerAction.run;
		GetComponent<Animation>().Play();
		//转向

		if(targetAnimal.obj!=null) {
			float dis = Vector3.Distance (targetAnimal.obj.transform.position, transform.position);
			// Within 3 units the heading is held rather than slerped toward the target.
			if(dis>3f){
				Quaternion to = Quaternion.LookRotation(targetAnimal.obj.transform.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation,to,Time.deltaTime*playerAction.rotSpeed);
			}
		}
		else {
			targetAnimal = null;
		}
		Run();
	}

	public override void ChaseChange() {		//先确定现在的位置有无食物，有则吃掉
		//改变状态
		if(targetAnimal!=null && targetAnimal.obj!=null) {
			// True only when the downward ray lands on the target's own collider, meaning the
			// animal is standing over it.
			if(IsFoodAround()) {
				
				GetComponent<Animation>().clip = playerAction.attack;
				GetComponent<Animation>().Play();

				// Non-Player targets are destroyed. A Player target is left in place, but the
				// animal still goes to rest for 3–5 s.
				if(targetAnimal.obj.tag!="Player") {
					Destroy(targetAnimal.obj);
					targetAnimal = null;
				}
				else
				{}
				
				status = Status.rest;
				patrolRestChangeRot = 0;			//Rot是偏移量。
				patrolRestChangeTime = Random.Range(3f,5f);
			}
		}
		else {
			targetAnimal = null;
			status = Status.rest;
			patrolRestChangeRot = 0;
			patrolRestChangeTime = Random.Range(3f,5f);
		}
	}

	public override void EscapeChange() {
		// The escape ends when the enemy is gone or at maxEscapeDistance or farther.
		if(!IsEnemyAround()) {
			// Resetting time makes the new 15–20 s patrol count from this moment.
			time = 0;
			status = Status.patrol;
			PlayPatrolSound();
			patrolRestChangeRot = Random.Range(-180f,180f);	//巡逻的随机方向
			patrolRestChangeTime = Random.Range(15f,20f);
		}
	}

	public override void PatrolChange() {
		// After the current period ends, a coin flip picks the next state: patrol with a fresh
		// heading within ±180 degrees for 15–20 s, or rest for 3–5 s.
		if(time > patrolRestChangeTime) {
			time = 0;
			int rand = Random.Range(0,2);
			if(rand == 0) {
				status = Status.patrol;
				PlayPatrolSound();
				patrolRestChangeRot = Random.Range(-180f,180f);
				patrolRestChangeTime = Random.Range(15f,20f);
			}
			else if(rand == 1) {
				status = Status.rest;
				patrolRestChangeRot = 0;
				patrolRestChangeTime = Random.Range(3f,5f);
			}
		}
		// Runs on every patrol tick and may override the choice above with escape or chase.
		// RestChange makes no such call, so a resting animal never scans.
		TargetAnimalEvent();
	}

	public override void RestChange() {
		if(time > patrolRestChangeTime) {
			time = 0;
			int rand = Random.Range(0,2);
			if(rand == 0) {
				status = Status.patrol;
				PlayPatrolSound();
				patrolRestChangeRot = Random.Range(-180f,180f);
				patrolRestChangeTime = Random.Range(15f,20f);
			}
			else if(rand == 1) {
				status = Status.rest;
				patrolRestChangeTime = Random.Range(3f,5f);
			}
		}
	}

	private void TargetAnimalEvent() {
		targetAnimal = GetTargetAnimal();
		if(targetAnimal!=null) {
			if(targetAnimal.flag==TargetAnimal.FLAG_ENEMY) {
				time = 0;
				status = Status.escape;
			}
			else if(targetAnimal.flag==TargetAnimal.FLAG_FOOD) {
				time = 0;
				status = Status.chase;
			}
		}
	}

	//如果碰到了 障碍(水，恐龙，被追的对象) 则不能行走过去

	private void Go() {
		// A blocked step drops the animal into a 3–5 s rest, which also ends a chase or an escape.
		if(IsForwardCanGo()) {
			transform.Translate(Vector3.forward * Time.deltaTime * playerAction.walkSpeed);
		}else{
			status = Status.rest;
			patrolRestChangeTime = Random.Range(3f,5f);
		}
	}

	private void Run() {
		if(IsForwardCanGo()) {
			transform.Translate(Vector3.forward * Time.deltaTime * playerAction.runSpeed);
		}else{
			status = Status.rest;
			patrolRestChangeTime = Random.Range(3f,5f);
		}
	}

	public bool IsForwardCanGo() {
		if(raycastObj == null)
			return true;
		RaycastHit hit;
		GameObject go = null;
		float y = 0.0f;
		// Casts a ray straight down from raycastObj. If nothing is hit, y stays 0, which is below
		// the default minY of 0.5, so the move is refused.
		if(Physics.Raycast (raycastObj.position, -Vector3.up, out hit)) {
			go = hit.collider.gameObject;
			y = hit.point.y;
		}
		if(targetAnimal != null && targetAnimal.obj != null) {
			// Stepping onto the target's collider is refused, so a chaser halts on top of its
			// prey.
			if(go == targetAnimal.obj) {		//target animal
				return false;
			}
		}
		if(y<minY) {					//水里
			return false;
		}
		if(go.tag=="dinosaur") {
			return false;
		}

		return true;
	}

	//随机选取一个对象，判定它是敌人（逃跑）还是食物（追捕）
	public TargetAnimal GetTargetAnimal() {
		// Examines one random animal per call. A foe with higher attack is an enemy, one with
		// lower attack is food, and equal attack yields null.
		GameObject obj = InitScene.RandomAllAnimal();
		
		if(obj==null) return null;
		if(obj.tag=="Player" || obj.tag=="carnivorous") {
			int targetAttack = 0;		//判定对象是否为敌人，工具为对象中attack的大小。

			if(obj.tag=="Player") {
				Player player = obj.GetComponent<Player>();
				targetAttack = player.attack;
			}
			else if(obj.tag=="carnivorous") {
				Carnivorous car = obj.GetComponent<Carnivorous>();
				targetAttack = car.attack;
			}


			if(attack < targetAttack) {		//是敌人，需要逃跑。在这个if里面设置的都是调头标记
				// Example: own attack 5, Player attack 8, distance 6 with minEscapeDistance 10
				// gives an immediate enemy result, whatever the direction.
				if(Vector3.Distance(gameObject.transform.position,obj.transform.position) < minEscapeDistance) {		//进入调头阈值
					TargetAnimal ta = new TargetAnimal(TargetAnimal.FLAG_ENEMY,obj);
					return ta;
				}
				else if(Vector3.Distance(gameObject.transform.position,obj.transform.position) < maxEscapeDistance) {		//进入调头阈值
					Vector3 vec = obj.transform.position - transform.position;		//目标向量
					// A non-negative dot product means the target lies in the front half-space,
					// and a non-positive one means the rear.
					float y = Vector3.Dot(transform.forward, vec);	//正方向与目标向量的内积

					if(isFoward) {			//只考虑正前方
						if(y>=0) {				//到达阈值后的一些确定性掉头方向的必要信息。
							Vector3 cro = Vector3.Cross(transform.forward, vec); //forward叉积目标向量，其中只有y轴分向量不为0
							// Cross(forward, vec).y is positive when the target is to the right.
							// The value -90 then turns the animal left, away from it.
							float y2 = cro.y;	//不为零的那部分。 y大于0，表示右侧夹角。 我们设置大于0向左旋转，反之向右。
							if(y2 > 0)
								escapeChangeRot = -90;	//我们要逆时针旋转角度
							else
								escapeChangeRot = 90;
							
							TargetAnimal ta = new TargetAnimal(TargetAnimal.FLAG_ENEMY,obj);
							return ta;
						}
					}
					else {
						if(y<=0) {				//只考虑正后方
							Vector3 cro = Vector3.Cross(transform.forward, vec);	
							float y2 = cro.y;	
							// For an enemy behind, the signs are reversed from the front case.
							if(y2 > 0)
								escapeChangeRot = 90;	
							else
								escapeChangeRot = -90;
							
							TargetAnimal ta = new TargetAnimal(TargetAnimal.FLAG_ENEMY,obj);
							return ta;
						}
					}
				}
			}
			else if(attack > targetAttack) {		//比他弱，需要捕食

				// Hunting has no minimum distance; only the radius and the half-space test apply.
				if(Vector3.Distance(gameObject.transform.position,obj.transform.position) < maxEscapeDistance) {		//捕食半径，用escape的最长半径。
					Vector3 vec = obj.transform.position - transform.position;		//目标向量		
					float y = Vector3.Dot(transform.forward, vec);	//正方向与目标向量的内积
					if(isFoward) {
						if(y>=0)
						{
							TargetAnimal ta = new TargetAnimal(TargetAnimal.FLAG_FOOD,obj);
							return ta;
						}
					}
					else {
						if(y<=0)
						{
							TargetAnimal ta = new TargetAnimal(TargetAnimal.FLAG_FOOD,obj);
							return ta;
						}
					}
				}
			}
		}
		else if(obj.tag=="dinosaur") {
			// Objects tagged "dinosaur" are never treated as enemies; they are prey when light
			// enough.
			if(maxFood >= obj.GetComponent<Rigidbody>().mass) {		//头尾不需要掉方向，直接追杀就好
				if(Vector3.Distance(gameObject.transform.position,obj.transform.position) < maxEscapeDistance) {		//捕食半径，用escape的最长半径。
					Vector3 vec = obj.transform.position - transform.position;		//目标向量		
					float y = Vector3.Dot(transform.forward, vec);	//正方向与目标向量的内积
					if(isFoward) {
						if(y>=0)
						{
							TargetAnimal ta = new TargetAnimal(TargetAnimal.FLAG_FOOD,obj);
							return ta;
						}
					}
					else {
						if(y<=0)
						{
							TargetAnimal ta = new TargetAnimal(TargetAnimal.FLAG_FOOD,obj);
							return ta;
						}
					}
				}
			}
		}
		return null;
	}

	public bool IsFoodAround() {
		if(raycastObj == null)
			return false;
		RaycastHit hit;
		GameObject go = null;
		if(Physics.Raycast (raycastObj.position, -Vector3.up, out hit)) {
			go = hit.collider.gameObject;
		}
		// Compares the downward-ray hit with the target object; with no hit, go stays null.
		if(go == targetAnimal.obj) {		//target animal
			return true;
		}
		return false;
	}

	public bool IsEnemyAround() {		//敌人有没有超出逃跑的范围

		// Stays true while the enemy exists and is nearer than maxEscapeDistance. When it turns
		// false, EscapeChange returns the animal to patrol.
		if(targetAnimal.obj != null && Vector3.Distance(gameObject.transform.position,targetAnimal.obj.transform.position) < maxEscapeDistance) {	
			return true;
		}
		return false;
	}
}
