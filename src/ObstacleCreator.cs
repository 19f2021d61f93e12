/*
 * Spawns left and right obstacles, bonus pickups, power-ups and floating score popups as children
 * of this object, and skips every spawn while the game is paused. Update counts a timer down; when
 * it runs out, it picks one of ten patterns at random. The pattern's first obstacle appears at
 * once, the rest are scheduled with Invoke at multiples of obstacleInterval, and ObstacleCreated
 * is scheduled after the last one. The obstacleEnded and createBonus flags let a bonus appear only
 * between patterns, and after each CreateBonus the next bonus is blocked until AllowBonus runs
 * bonusInterval seconds later. Start registers this object as the static Instance.
 */
using UnityEngine;

public class ObstacleCreator : MonoBehaviour {

	private static ObstacleCreator instance;
	/// <summary>
	/// Each name gives the order of sides. LEFT/RIGHT spawn one to three obstacles on one side,
	/// ...1 alternates two obstacles, and ...2 alternates four. The ten values match
	/// Random.Range(0, 10) in Update.
	/// </summary>
	enum OBSTACLETYPE {LEFT, RIGHT, LEFT2, RIGHT2, LEFT3, RIGHT3, LEFTRIGHT1, RIGHTLEFT1,LEFTRIGHT2, RIGHTLEFT2};
	public static ObstacleCreator Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}
	public GameObject left;
	public GameObject left2;
	public GameObject left3;
	public GameObject right;
	public GameObject right2;
	public GameObject right3;
	public GameObject bonus;
	public GameObject bonus2;
	public GameObject powerUp;
	public GameObject plusOne;
	public GameObject plusThree;
	/// <summary>
	/// Countdown lengths in seconds. Only the first wait uses a random entry; every later round
	/// uses entry 0.
	/// </summary>
	float[] obsTimer = new float[] {5f,5.5f,6f,6.5f,7f};
	float obsTimerTemp;
	/// <summary>
	/// True while no pattern is running. It is cleared when a pattern starts and set again by
	/// ObstacleCreated, or by a create call made in power mode.
	/// </summary>
	bool obstacleEnded;
	int indexObs = 0;
	/// <summary>
	/// True when a bonus may spawn. It is cleared after each bonus and restored by AllowBonus.
	/// </summary>
	bool createBonus = false;
	GameObject temp;
	OBSTACLETYPE obstacle;

	// Use this for initialization
	void Start () {
		instance = this;
		FullScreenAd.Instance.ShowFullScreenAd();
		createBonus = true;
		obstacleEnded = true;
		// The int overload of Random.Range excludes the upper bound, so the index is 0 to 4 and
		// the first wait is 5 to 7 s.
		indexObs = Random.Range (0, obsTimer.Length);
		obsTimerTemp = obsTimer[indexObs];
	}

	void Update () {
		if(!GameManager.Instance.gamePaused && !GameManager.Instance.playerDied){
			if(obsTimerTemp>0){
				obsTimerTemp-=Time.deltaTime;
				// Keeps bonuses out of the last half second before the next pattern fires.
				if(obsTimerTemp>.5f && createBonus && obstacleEnded){
					CreateBonus();
					createBonus = false;
				}
			}else{
				// The countdown restarts at once at 5 s, so it runs alongside the spawns this
				// pattern schedules.
				indexObs = 0;
				obsTimerTemp = obsTimer[indexObs];
				obstacle = (OBSTACLETYPE)Random.Range(0, 10);
				obstacleEnded = false;
				// Example: LEFT3 with obstacleInterval 1.5 spawns left obstacles at 0, 1.5 and 3 s
				// and sets obstacleEnded at 4.5 s.
				if(obstacle == OBSTACLETYPE.LEFT){
					CreateLeft();
					Invoke("ObstacleCreated", GameManager.Instance.obstacleInterval);
				}else if(obstacle == OBSTACLETYPE.RIGHT){
					CreateRight();
					Invoke("ObstacleCreated", GameManager.Instance.obstacleInterval);
				}else if(obstacle == OBSTACLETYPE.LEFT2){
					CreateLeft();
					Invoke ("CreateLeft", GameManager.Instance.obstacleInterval);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*2);
				}else if(obstacle == OBSTACLETYPE.RIGHT2){
					CreateRight();
					Invoke ("CreateRight", GameManager.Instance.obstacleInterval);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*2);
				}else if(obstacle == OBSTACLETYPE.LEFT3){
					CreateLeft();
					Invoke ("CreateLeft", GameManager.Instance.obstacleInterval);
					Invoke ("CreateLeft", GameManager.Instance.obstacleInterval*2);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*3);
				}else if(obstacle == OBSTACLETYPE.RIGHT3){
					CreateRight();
					Invoke ("CreateRight", GameManager.Instance.obstacleInterval);
					Invoke ("CreateRight", GameManager.Instance.obstacleInterval*2);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*3);
				}else if(obstacle == OBSTACLETYPE.LEFTRIGHT1){
					CreateLeft();
					Invoke ("CreateRight", GameManager.Instance.obstacleInterval);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*2);
				}else if(obstacle == OBSTACLETYPE.RIGHTLEFT1){
					CreateRight();
					Invoke ("CreateLeft", GameManager.Instance.obstacleInterval);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*2);
				}else if(obstacle == OBSTACLETYPE.LEFTRIGHT2){
					CreateLeft();
					Invoke ("CreateRight", GameManager.Instance.obstacleInterval);
					Invoke ("CreateLeft", GameManager.Instance.obstacleInterval*2);
					Invoke ("CreateRight", GameManager.Instance.obstacleInterval*3);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*4);
				}else if(obstacle == OBSTACLETYPE.RIGHTLEFT2){
					CreateRight();
					Invoke ("CreateLeft", GameManager.Instance.obstacleInterval);
					Invoke ("CreateRight", GameManager.Instance.obstacleInterval*2);
					Invoke ("CreateLeft", GameManager.Instance.obstacleInterval*3);
					Invoke ("ObstacleCreated", GameManager.Instance.obstacleInterval*4);
				}
			}
		}
	}

	/// <summary>
	/// Picks one of three left prefabs at random. In power mode it spawns nothing and sets
	/// obstacleEnded instead, which lets bonuses spawn again. A scheduled call that fires during a
	/// pause spawns nothing.
	/// </summary>
	public void CreateLeft(){
		if(!GameManager.Instance.gamePaused){
			if(!GameManager.Instance.powerMode){
				int i = Random.Range(0, 3);
				if(i==0){
					temp = Instantiate(left) as GameObject;
				}else if(i==1){
					temp = Instantiate(left2) as GameObject;
				}else if(i==2){
					temp = Instantiate(left3) as GameObject;
				}
				// Setting parent keeps the world scale, so the local scale is reset to 1
				// afterwards.
				temp.transform.parent = transform;
				temp.transform.localScale = new Vector3(1,1,1);
			}else{
				obstacleEnded = true;
			}
		}
	}

	public void CreateRight(){
		if(!GameManager.Instance.gamePaused){
			if(!GameManager.Instance.powerMode){
				int i = Random.Range(0, 3);
				if(i==0){
					temp = Instantiate(right) as GameObject;
				}else if(i==1){
					temp = Instantiate(right2) as GameObject;
				}else if(i==2){
					temp = Instantiate(right3) as GameObject;
				}
				temp.transform.parent = transform;
				temp.transform.localScale = new Vector3(1,1,1);
			}else{
				obstacleEnded = true;
			}
		}
	}

	/// <summary>
	/// Spawns a power-up at the centre when powerScore is at least 50. Otherwise it spawns bonus,
	/// or bonus2 in power mode, at a random horizontal offset of 0, 0.25 or -0.25.
	/// </summary>
	public void CreateBonus(){
		if(!GameManager.Instance.gamePaused){
			if(GameManager.Instance.powerScore>=50){
				temp = Instantiate(powerUp) as GameObject;
				temp.transform.parent = transform;
				temp.transform.localScale = new Vector3(1,1,1);
				temp.GetComponent<UIAnchor>().relativeOffset.x = 0f;
				GameManager.Instance.clockCreated = true;
			}else{
				int i = Random.Range(0, 3);
				if(GameManager.Instance.powerMode){
					temp = Instantiate(bonus2) as GameObject;
				}else{
					temp = Instantiate(bonus) as GameObject;
				}
				temp.transform.parent = transform;
				temp.transform.localScale = new Vector3(1,1,1);
				if(i==0){
					temp.GetComponent<UIAnchor>().relativeOffset.x = 0f;
				}else if(i==1){
					temp.GetComponent<UIAnchor>().relativeOffset.x = .25f;
				}else if(i==2){
					temp.GetComponent<UIAnchor>().relativeOffset.x = -.25f;
				}
			}
		}
		// This runs even while paused, so createBonus always returns after bonusInterval.
		Invoke("AllowBonus", GameManager.Instance.bonusInterval);
	}

	/// <summary>
	/// localPosition is set before parenting, while the object has no parent, so pos acts as a
	/// world position that parenting then keeps. The tween rises 300 units, for example from
	/// (10,20,0) to (10,320,0).
	/// </summary>
	public void CreatePlusOne(Vector3 pos){
		if(!GameManager.Instance.gamePaused){
			temp = Instantiate(plusOne) as GameObject;
			temp.transform.localPosition =  pos;
			temp.GetComponent<TweenPosition>().from = pos;
			temp.GetComponent<TweenPosition>().to = new Vector3(pos.x, pos.y+300f, pos.z);
			temp.transform.parent = transform;
			temp.transform.localScale = new Vector3(1,1,1);
		}
	}

	/// <summary>
	/// Same as CreatePlusOne, using the plusThree prefab.
	/// </summary>
	public void CreatePlusThree(Vector3 pos){
		if(!GameManager.Instance.gamePaused){
			temp = Instantiate(plusThree) as GameObject;
			temp.transform.localPosition =  pos;
			temp.GetComponent<TweenPosition>().from = pos;
			temp.GetComponent<TweenPosition>().to = new Vector3(pos.x, pos.y+300f, pos.z);
			temp.transform.parent = transform;
			temp.transform.localScale = new Vector3(1,1,1);
		}
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it silently stops bonuses.
	/// </summary>
	public void AllowBonus(){
		createBonus = true;
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it would leave obstacleEnded false.
	/// </summary>
	public void ObstacleCreated(){
		obstacleEnded = true;
	}
}
