/*
 * When enabled, shows the pause screen if the game is paused. Otherwise it shows the finish
 * screen, plus a rating prompt unless the game is already rated.
 */
using UnityEngine;

public class ScreenSections : MonoBehaviour {

	public GameObject pauseScreen;
	public GameObject finishScreen;

	void OnEnable () {
		if(GameManager.Instance.gamePaused){
			pauseScreen.SetActive(true);
			finishScreen.SetActive(false);
		}else{
			pauseScreen.SetActive(false);
			finishScreen.SetActive(true);

			if(!GameIDs.Instance.RatedGame){
				DialogScript.Instance.AlertView ("Do you like Bunny Swing?", "Yes", "No");
			}
		}
	}
}
