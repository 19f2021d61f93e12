using UnityEngine;

/// <summary>
/// Holds the shared game state and runs what no other script does: the overlay for pause and
/// finish, and the end of power mode.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager instance;
	public static GameManager Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}
	/// <summary>
	/// Holds ScreenSections, which picks the pause or the finish screen when it is shown.
	/// </summary>
	public GameObject overlay;
	/// <summary>
	/// Seconds that power mode lasts, paused time not counted.
	/// </summary>
	public float powerTime;
	public float gameSpeed, obstacleInterval, bonusInterval;
	[HideInInspector]
	public float tempGameSpeed, tempObstacleInterval;
	[HideInInspector]
	public bool gamePaused, playerDied, powerMode, clockCreated, showFinal;
	[HideInInspector]
	public int powerScore, currentScore;
	float powerTimer, tempBonusInterval;

	void Awake () {
		instance = this;
	}

	void Update () {
		if(showFinal){
			overlay.SetActive(true);
		}
		// One power-up per 50 points: the count starts again once one is created.
		if(clockCreated){
			clockCreated = false;
			powerScore = 0;
		}
		if(!powerMode){
			// PowerUpCollision sets bonusInterval to 0.2, so the value before it is kept here.
			powerTimer = powerTime;
			tempBonusInterval = bonusInterval;
		}else if(!gamePaused){
			powerTimer -= Time.deltaTime;
			if(powerTimer<=0){
				powerMode = false;
				gameSpeed = tempGameSpeed;
				obstacleInterval = tempObstacleInterval;
				bonusInterval = tempBonusInterval;
			}
		}
	}

	public void PauseGame(){
		gamePaused = true;
		overlay.SetActive(true);
	}

	public void ResumeGame(){
		gamePaused = false;
		overlay.SetActive(false);
	}
}
