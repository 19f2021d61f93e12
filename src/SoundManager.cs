/*
 * Exposes the jump and bonus audio sources through a static Instance, which Awake sets to the
 * latest awoken component.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static SoundManager instance;
	public static SoundManager Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}
	public AudioSource jump;
	public AudioSource bonus;

	void Awake () {
		instance = this;
	}
}
