using UnityEngine;

public class GameIDs : MonoBehaviour {

	private static GameIDs instance;
	public static GameIDs Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Kept in PlayerPrefs, so the rating prompt stops for good once the player says yes.
	/// </summary>
	public bool RatedGame {
		get {
			return PlayerPrefs.GetInt("RatedGame") == 1;
		}
		set {
			PlayerPrefs.SetInt("RatedGame", value ? 1 : 0);
		}
	}
}
