/*
 * On contact with an object whose name contains "Player", it enables power mode, saves the speed
 * and obstacle interval, sets bonusInterval to 0.2 s, and destroys itself.
 */
using UnityEngine;

public class PowerUpCollision : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if(other.transform.name.Contains("Player")){
			GameManager.Instance.powerMode = true;
			GameManager.Instance.tempGameSpeed = GameManager.Instance.gameSpeed;
			GameManager.Instance.tempObstacleInterval = GameManager.Instance.obstacleInterval;
			GameManager.Instance.bonusInterval = 0.2f;
			SoundManager.Instance.bonus.Play();
			Destroy(gameObject);
		}
	}
}
