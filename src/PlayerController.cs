/*
 * Moves the player sprite between two sides by sliding its UIAnchor horizontal offset between
 * -0.25 and 0.25, and swaps the run, jump and death animations. A Space press, or a click below
 * the top quarter of the screen, starts a jump to the other side. Update then steps the offset
 * each frame, and when the side is reached RunAgain restores the run animation and commits the new
 * side. Setting playerHit starts the death sequence: the next Update marks the player dead, halves
 * gameSpeed and slides the sprite down, then raises showFinal and destroys it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	private static PlayerController instance;
	public static PlayerController Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}
	public GameObject player;
	/// <summary>
	/// Side 1 is left, 2 is right and 0 means mid-jump, which ignores input; nextSide is applied
	/// when the jump lands.
	/// </summary>
	int playerSide, nextSide;
	bool goLeft, goRight, goDown;
	float maxJump, maxDown;
	[HideInInspector]
	public bool playerHit;

	// Use this for initialization
	void Start () {
		instance = this;
		Application.targetFrameRate = 60;
		playerSide = 2;//So para nao comecar a correr direito
		goLeft = false;
		goRight = false;
		goDown = false;
		playerHit = false;
		maxDown = -1f;
		maxJump = 0.25f;
		// Starts on the right, matching side 2.
		player.GetComponent<UIAnchor>().relativeOffset.x = maxJump;
	}

	void Update () {
		if(!GameManager.Instance.gamePaused){
			if(player!=null){
				player.GetComponent<UISpriteAnimation>().enabled = true;
			}
			if(playerHit){
				player.GetComponent<UISpriteAnimation>().namePrefix = "Die";
				player.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
				player.GetComponent<UISpriteAnimation>().Reset();
				playerHit = false;
				goDown = true;
				GameManager.Instance.playerDied = true;
				GameManager.Instance.gameSpeed = GameManager.Instance.gameSpeed/2;
			}else if(!GameManager.Instance.playerDied){
				// mousePosition.y is measured from the bottom, so with height 800 only clicks
				// below 600 count.
				if((Input.GetKeyDown(KeyCode.Space) || (Input.GetKeyDown(KeyCode.Mouse0) && Input.mousePosition.y<(Screen.height/4)*3))){
					if(playerSide==2){
						player.GetComponent<UISpriteAnimation>().namePrefix = "Jump";
						player.GetComponent<UISpriteAnimation>().framesPerSecond = 30;
						player.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
						player.GetComponent<UISpriteAnimation>().Reset();
						playerSide = 0;
						nextSide = 1;
						goLeft = true;
						SoundManager.Instance.jump.Play();
					}else if(playerSide==1){
						player.GetComponent<UISpriteAnimation>().namePrefix = "Jump";
						player.GetComponent<UISpriteAnimation>().framesPerSecond = 30;
						player.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
						player.GetComponent<UISpriteAnimation>().Reset();
						playerSide = 0;
						nextSide = 2;
						goRight = true;
						SoundManager.Instance.jump.Play();
					}
				}
				//Go Left
				if(goLeft){
					// The step uses fixedDeltaTime, so it is the same every frame. At 0.02 that is
					// 0.04 per frame, about 13 frames for the 0.5 crossing; the offset is then
					// clamped exactly.
					if(player.GetComponent<UIAnchor>().relativeOffset.x>-maxJump){
						player.GetComponent<UIAnchor>().relativeOffset.x-=Time.fixedDeltaTime*2;
					}else{
						player.GetComponent<UIAnchor>().relativeOffset.x = -maxJump;
						goLeft = false;
						RunAgain();
					}
				}
				//Go Right
				if(goRight){
					if(player.GetComponent<UIAnchor>().relativeOffset.x<maxJump){
						player.GetComponent<UIAnchor>().relativeOffset.x+=Time.fixedDeltaTime*2;
					}else{
						player.GetComponent<UIAnchor>().relativeOffset.x = maxJump;
						goRight = false;
						RunAgain();
					}
				}
			}
			//Go Down - Player Died Animation
			if(goDown){
				// Runs outside the not-dead branch. Each frame it nudges x toward 0 and lowers y
				// by fixedDeltaTime*0.5 until y reaches maxDown (-1).
				if(player.GetComponent<UIAnchor>().relativeOffset.y>maxDown){
					if(player.GetComponent<UIAnchor>().relativeOffset.x>0){
						player.GetComponent<UIAnchor>().relativeOffset.x-=Time.fixedDeltaTime*0.5f;
					}else{
						player.GetComponent<UIAnchor>().relativeOffset.x+=Time.fixedDeltaTime*0.5f;
					}
					player.GetComponent<UIAnchor>().relativeOffset.y-=Time.fixedDeltaTime*0.5f;
				}else{
					player.GetComponent<UIAnchor>().relativeOffset.x = 0;
					player.GetComponent<UIAnchor>().relativeOffset.y = maxDown;
					goDown = false;
					GameManager.Instance.showFinal = true;
					Destroy(player);
				}
			}
		}else{
			// Only the animation is frozen while paused; all movement lives in the not-paused
			// branch.
			if(player!=null){
				player.GetComponent<UISpriteAnimation>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Committing nextSide here is what re-enables jump input after a landing.
	/// </summary>
	void RunAgain(){
		player.GetComponent<UISpriteAnimation>().namePrefix = "Run";
		player.GetComponent<UISpriteAnimation>().framesPerSecond = 15;
		player.GetComponent<UISpriteAnimation>().Reset();
		playerSide = nextSide;
	}
}
