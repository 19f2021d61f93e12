using UnityEngine;

public class ScoreUpdater : MonoBehaviour {

	public UILabel score;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The label is rewritten every frame from the shared score.
		score.text = ""+GameManager.Instance.currentScore;
	}
}
