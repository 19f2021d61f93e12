/*
 * Each frame, eases the UITexture color toward tintColor in power mode, or back to white
 * otherwise, at a rate scaled by frame time.
 */
using UnityEngine;

public class OnPowerUpTextColor : MonoBehaviour {
	public Color tintColor;

	void Update () {
		if(GameManager.Instance.powerMode){
			GetComponent<UITexture>().color = Color.Lerp(GetComponent<UITexture>().color, tintColor, Time.deltaTime);
		}else{
			GetComponent<UITexture>().color = Color.Lerp(GetComponent<UITexture>().color, Color.white, Time.deltaTime);
		}
	}
}
