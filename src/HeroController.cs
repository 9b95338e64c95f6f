/*
 * Moves the hero from held-input flags set by the Down/Up callbacks, and reacts to trigger tags.
 * Update follows the hero with the camera. Then, only while GameManager reports play, it walks
 * when exactly one of left and right is held, and climbs on a ladder when exactly one of top and
 * bottom is held. Attacks show the boot briefly or spend MP on Pil2. Damage comes through
 * UnderAttack into the HUD's HP, and the weapon number persists in PlayerPrefs and is mirrored
 * into the animator.
 */
using UnityEngine;

public class HeroController : MonoBehaviour {

	public const string keyWeapon = "weapon";

	public float speed = 2f;
	public float climbSpeed = 1.5f;
	public float jumpForce = 5f;
	public GameObject boot;
	public GameObject pil2;

	private const int mpPerAttack = 20;

	private Animator animator;
	private Rigidbody2D rb;

	private bool isRight;
	private bool isLeft;
	private bool isTop;
	private bool isBottom;
	private bool isAtLadder;
	private bool isAtPortal;

	void Awake () {
		animator = GetComponent<Animator> ();
		rb = GetComponent<Rigidbody2D> ();
	}

	void Start () {
		animator.SetInteger ("Weapon", Weapon);
	}

	void Update () {

		// The camera tracks x before the play check, so it follows the hero even when the game is
		// not playing.
		Camera.main.transform.position = new Vector3 (transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);

		if (!GameManager.instance.IsPlaying ()) {
			return;
		}

		// Holding both directions cancels out: the hero does not walk, and Run goes false.
		if (isRight && !isLeft) {
			Walk (1);
		} else if (isLeft && !isRight) {
			Walk (-1);
		}
		animator.SetBool ("Run", isRight != isLeft);

		bool isClimbing = isAtLadder && isTop != isBottom;
		if (isClimbing) {
			transform.Translate (Vector2.up * (isTop ? climbSpeed : -climbSpeed) * Time.deltaTime);
		}
		animator.SetBool ("Climb", isClimbing);
	}

	void Walk(int direction) {
		Vector3 theScale = transform.localScale;
		// The x scale is set to ±1, facing the walk direction and dropping any other magnitude.
		theScale.x = direction;
		transform.localScale = theScale;
		transform.Translate (Vector2.right * direction * speed * Time.deltaTime);
	}

	public int Weapon {
		get {
			return PlayerPrefs.GetInt (keyWeapon, 0);
		}
		set {
			PlayerPrefs.SetInt (keyWeapon, value);
			animator.SetInteger ("Weapon", value);
		}
	}

	public void RightDown() {
		isRight = true;
	}

	public void RightUp() {
		isRight = false;
	}

	public void LeftDown() {
		isLeft = true;
	}

	public void LeftUp() {
		isLeft = false;
	}

	public void TopDown() {
		isTop = true;
		// Top hides the hero only inside a portal; BottomDown or leaving the portal unhides it.
		if (isAtPortal) {
			animator.SetBool ("Hidden", true);
		}
	}

	public void TopUp() {
		isTop = false;
	}

	public void BottomDown() {
		isBottom = true;
		animator.SetBool ("Hidden", false);
	}

	public void BottomUp() {
		isBottom = false;
	}

	public void LeftTopDown() {
		LeftDown ();
		Jump ();
	}

	public void LeftTopUp() {
		LeftUp ();
	}

	public void RightTopDown() {
		RightDown ();
		Jump ();
	}

	public void RightTopUp() {
		RightUp ();
	}

	public void Jump() {
		rb.velocity = new Vector2 (rb.velocity.x, jumpForce);
		animator.SetTrigger ("Jump");
	}

	public void AttackDown() {
		animator.SetTrigger ("Attack");
		boot.SetActive (true);
		// The named Invoke turns the boot off 0.2 s of game time later.
		Invoke ("HideBoot", 0.2f);
	}

	void HideBoot() {
		boot.SetActive (false);
	}

	public void AttackMp() {
		MPManager mpManager = GameObject.Find ("Canvas/HUDPanel/MP").GetComponent<MPManager> ();
		// An MP attack needs at least 20 MP and no Pil2 already out: MP 30 becomes 10.
		if (mpManager.MP >= mpPerAttack && !pil2.activeSelf) {
			mpManager.MP -= mpPerAttack;
			pil2.SetActive (true);
		}
	}

	public void UnderAttack(GameObject other, int attackRate) {

		if (!GameManager.instance.IsPlaying ()) {
			return;
		}

		HPManager hpManager = GameObject.Find ("Canvas/HUDPanel/HP").GetComponent<HPManager> ();
		hpManager.HP -= attackRate;
		animator.SetTrigger ("Hurt");

		// Game over happens only when HP reads exactly 0 after the hit.
		if (hpManager.HP == 0) {
			animator.SetBool ("Dead", true);
			GameManager.instance.GameOver ();
		}
	}

	public void PowerHp() {
		animator.SetTrigger ("PowerHp");
	}

	void OnTriggerEnter2D(Collider2D other) {

		switch (other.gameObject.tag) {
		case "Ladder":
			isAtLadder = true;
			break;
		case "Portal":
			isAtPortal = true;
			break;
		case "Chest":
			other.gameObject.GetComponent<ChestController> ().Open ();
			break;
		case "Finish":
			GameObject.Find ("LevelManager").GetComponent<LevelManager> ().CompleteLevel ();
			break;
		}
	}

	void OnTriggerExit2D(Collider2D other) {

		if (other.gameObject.tag == "Ladder") {
			isAtLadder = false;
			animator.SetBool ("Climb", false);
		}

		if (other.gameObject.tag == "Portal") {
			isAtPortal = false;
			animator.SetBool ("Hidden", false);
		}
	}
}
