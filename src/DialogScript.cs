using UnityEngine;

public class DialogScript : MonoBehaviour {

	private static DialogScript instance;
	public static DialogScript Instance {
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
	/// Shows the phone's two-button alert; the yes button marks the game rated.
	/// </summary>
	public void AlertView(string title, string yes, string no){
		NativeAlert.Show(title, yes, no, button => {
			if(button == yes){
				GameIDs.Instance.RatedGame = true;
			}
		});
	}
}
