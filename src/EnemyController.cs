/*
 * Drives a patrolling enemy that spots, chases and attacks the hero and takes damage. Each frame,
 * Update chooses between attacking, chasing and patrolling. Patrol alternates walking to
 * nextPositionX with Think pauses, each ended by an invoked NextMove that picks a new target. The
 * limit field, set by walls, limit triggers and portals, blocks movement toward one side. Attacks
 * and hits share one cooldown counted down by WaitingDelay.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour {

	public float speed = 2f;
	public float hp;
	public float attackDistance;
	public EffController eff;
	public GameObject enemyWeapon;
	public GameObject hpBack;
	public int attackDelayTime;

	private GameObject hpProgress;
	private MPManager mpManager;

	private Transform hero;
	private Animator animator;

	private bool isFaceRight = true;
	private float currentHp;
	private float nextPositionX;
	private bool isThinking;
	private bool isDetected;
	private string limit = string.Empty;

	/// <summary>
	/// Bounds for the pause before NextMove; as ints the upper bound is exclusive, giving 0 to 4
	/// whole seconds.
	/// </summary>
	private int sleepTimeRange1 = 0;
	private int sleepTimeRange2 = 5;

	private int attackTempTime;
	private AudioSource audioSource;
	private bool isWaitingDelay;
	
	void Start () {
		
		hpProgress = hpBack.transform.FindChild ("Hp").gameObject;
		mpManager = GameObject.Find ("Canvas/HUDPanel/MP").GetComponent<MPManager> ();
		hero = GameObject.FindGameObjectWithTag ("Player").transform;

		hpBack.SetActive (false);
		animator = GetComponent<Animator> ();
		currentHp = hp;
		nextPositionX = transform.position.x;

		audioSource = GetComponent<AudioSource> ();

		// Integer Random.Range excludes the upper bound, so this is a 50% chance to start facing
		// left.
		if (Random.Range(0,2) == 0) {
			TurnLeft ();
		}
	}
	
	void Update () {
		
		if (isDetectedHero()) {

			if (!isDetected) {
				animator.SetTrigger("BubbleBulb");
			}

			isDetected = true;			
			
			if (hero.position.x < transform.position.x + attackDistance && hero.position.x > transform.position.x - attackDistance && IsInOneCamera())
			{
				Attack();
			} 
			else
			{
				// While facing a blocked side, the enemy stops and thinks instead of walking into
				// the obstacle. While detected, NextMove only clears isThinking and leaves the
				// target alone.
				if ((isFaceRight && limit == "right") || (!isFaceRight && limit == "left")) {
					
					if (!isThinking) {
						Think ();
						Invoke ("NextMove", Random.Range (sleepTimeRange1, sleepTimeRange2));
					}
					
				} else {

					GoToHero();

				}
			}

		} else {

			isDetected = false;

			if (!isThinking)
			{
				if (isFaceRight)
				{
					MoveRight();
					
					if (transform.position.x >= nextPositionX)
					{
						Think();
						Invoke("NextMove", Random.Range(sleepTimeRange1, sleepTimeRange2));
					}
				}
				else
				{
					MoveLeft();
					
					if (transform.position.x <= nextPositionX)
					{
						Think();
						Invoke("NextMove", Random.Range(sleepTimeRange1, sleepTimeRange2));
					}
				}
			}
		}
	}

	void Attack()
	{
		// A swing needs both a finished cooldown and an inactive weapon object. The cooldown lasts
		// attackDelayTime tenths of a second; for example, 10 gives about 1 second.
		if (!isWaitingDelay && !enemyWeapon.activeSelf)
		{
			animator.SetBool("Attack", true);
			enemyWeapon.SetActive(true);
			attackTempTime = attackDelayTime;
			
			if (!isWaitingDelay)
			{
				StartCoroutine("WaitingDelay");
			}
		}
	}
	
	/// <summary>
	/// isWaitingDelay keeps this to one running instance; resetting attackTempTime extends the
	/// current cooldown.
	/// </summary>
	IEnumerator WaitingDelay()
	{
		isWaitingDelay = true;
		
		while (attackTempTime > 0)
		{
			yield return new WaitForSeconds(0.1f);
			attackTempTime--;
		}
		
		isWaitingDelay = false;
	}

	void Think()
	{
		// isThinking halts patrol movement in Update until NextMove clears it; Random.Range(0, 4)
		// picks one of the four bubble triggers.
		isThinking = true;
		switch (Random.Range (0, 4)) {
		case 0:
			animator.SetTrigger("BubbleExclamation");
			break;
		case 1:
			animator.SetTrigger("BubbleQuestion");
			break;
		case 2:
			animator.SetTrigger("BubbleTwoDot");
			break;
		case 3:
			animator.SetTrigger("BubbleZz");
			break;
		}
	}

	void MoveRight()
	{
		transform.Translate(Vector2.right * speed * Time.deltaTime);
	}

	void MoveLeft()
	{
		transform.Translate(-Vector2.right * speed * Time.deltaTime);
	}

	private bool isDetectedHero()
	{
		if (hero.GetComponent<Animator> ().GetBool ("Hidden") || hero.GetComponent<Animator> ().GetBool ("Climb")) {
			return false;
		}
		// The hero must be within 0.1 units vertically and on the facing side. Once detected, the
		// on-screen check is skipped, so the chase continues off camera.
		if (hero.position.y + 0.1f > transform.position.y && hero.position.y - 0.1f < transform.position.y)
		{
			if (isFaceRight)
			{
				if (hero.position.x >= transform.position.x)
				{
					if (isDetected)
					{
						return true;
					}
					else
					{
						return IsInOneCamera();
					}
				}
			}
			else
			{
				if (hero.position.x <= transform.position.x)
				{
					if (isDetected)
					{
						return true;
					}
					else
					{
						return IsInOneCamera();
					}
				}
			}
		}
		
		return false;
	}

	private bool IsInOneCamera()
	{
		// True only when the enemy and the hero are both within 2.7 units horizontally of the main
		// camera.
		if (Camera.main.transform.position.x + 2.7f > transform.position.x && Camera.main.transform.position.x + 2.7f > hero.transform.position.x
		    && Camera.main.transform.position.x - 2.7f < transform.position.x && Camera.main.transform.position.x - 2.7f < hero.transform.position.x)
		{
			return true;
		}
		
		return false;
	}
	
	private void GoToHero()
	{
		if (!isWaitingDelay) {
			if (isFaceRight) {
				MoveRight ();
			} else {
				MoveLeft ();
			}
		}
	}

	private void NextMove()
	{
		isThinking = false;
		if (!isDetected)
		{
			// Integer offsets run from -4 to 3. A left limit narrows them to 0 to 3 and a right
			// limit to -4 to -1, moving away from the obstacle. An offset of 0 reschedules instead
			// of turning.
			nextPositionX = transform.position.x + Random.Range(-4, 4);

			if (limit == "left") {
				nextPositionX = transform.position.x + Random.Range(0, 4);
			}
			if (limit == "right") {
				nextPositionX = transform.position.x + Random.Range(-4, 0);
			}

			if (nextPositionX == transform.position.x)
			{
				Invoke("NextMove", Random.Range(sleepTimeRange1, sleepTimeRange2));
			}
			else
			{
				TurnFace();
			}
		}
	}

	private void TurnFace()
	{
		if (nextPositionX > transform.position.x)
		{
			TurnRight();
		}
		else
		{
			TurnLeft();
		}
	}

	/// <summary>
	/// Facing is shown by setting x scale to -1 or 1, which mirrors child objects too. The HP bar's
	/// x scale gets the opposite sign.
	/// </summary>
	private void TurnLeft()
	{
		isFaceRight = false;
		Vector3 theScale = transform.localScale;
		theScale.x = -1;
		transform.localScale = theScale;

		float hpBackLocalScaleX = hpBack.transform.localScale.x;
		if (hpBackLocalScaleX < 0)
		{
			hpBackLocalScaleX = hpBackLocalScaleX * -1;
		}
		hpBack.transform.localScale = new Vector3(hpBackLocalScaleX, hpBack.transform.localScale.y, hpBack.transform.localScale.z);
	}
	
	private void TurnRight()
	{
		isFaceRight = true;
		Vector3 theScale = transform.localScale;
		theScale.x = 1;
		transform.localScale = theScale;
		
		float hpBackLocalScaleX = hpBack.transform.localScale.x;
		if (hpBackLocalScaleX > 0)
		{
			hpBackLocalScaleX = hpBackLocalScaleX * -1;
		}
		hpBack.transform.localScale = new Vector3(hpBackLocalScaleX, hpBack.transform.localScale.y, hpBack.transform.localScale.z);
	}

	void OnCollisionEnter2D(Collision2D coll) {

		if (coll.gameObject.tag == "Wall") {
			Limit (coll.gameObject);
		}

	}

	void OnTriggerEnter2D(Collider2D other) {

		if(other.gameObject.tag == "UnderGround")
		{
			Dead();
		}

		if (other.gameObject.tag == "FullLimit") {
			Limit (other.gameObject);
		}

		// A half limit blocks only 9 times in 10, because Random.Range(0, 10) excludes 10.
		if (other.gameObject.tag == "HalfLimit") {
			if (Random.Range (0, 10) != 0) {
				Limit (other.gameObject);
			}
		}
	}

	public void CollidePortal(GameObject portal) {
		
		// A chasing enemy is shifted 0.8 units in the portal's direction; a patrolling one treats
		// the portal as a limit.
		if (isDetected) {
			if (transform.position.x < portal.transform.position.x) {
				transform.position = new Vector2(transform.position.x + 0.8f, transform.position.y);
			} else {
				transform.position = new Vector2(transform.position.x - 0.8f, transform.position.y);
			}
		} else {
			Limit (portal.gameObject);
		}
	}

	public void ExitPortal() {
		limit = string.Empty;
	}

	private void Limit(GameObject other) {

		if (transform.position.x > other.transform.position.x) {
			limit = "left";
		} else {
			limit = "right";
		}

		ChangeNextPosition ();

	} 

	private void ChangeNextPosition() {

		// Mirrors the target about the current position and turns to face it. For example, at x 2
		// with target 5, temp is 3 and the new target is -1, so the enemy turns left.
		float temp = nextPositionX - transform.position.x;
		nextPositionX = nextPositionX - (temp * 2);
		
		TurnFace();
	}

	void OnTriggerExit2D(Collider2D other) {

		if (other.gameObject.tag == "FullLimit" || other.gameObject.tag == "Wall") {
			limit = string.Empty;
		}

	}

	public void UnderAttack(GameObject other, int attackRate)
	{

		// Knockback of 0.1 units away from the attacker's parent applies only within 2.3 units of
		// the camera's x.
		if (Camera.main.transform.position.x - 2.3f < transform.position.x
		    && Camera.main.transform.position.x + 2.3f > transform.position.x) {
			if (other.transform.parent.position.x > transform.position.x) {
				transform.position = new Vector2(transform.position.x - 0.1f, transform.position.y);
			} else {
				transform.position = new Vector2(transform.position.x + 0.1f, transform.position.y);
			}
		}

		attackTempTime = attackDelayTime;
		if (!isWaitingDelay) {
			StartCoroutine ("WaitingDelay");
		}

		float maxScaleX = 21;
		currentHp = currentHp - attackRate;
		if (currentHp > 0) {
			hpBack.SetActive (true);
			// Width is 21 times the remaining fraction, and the offset shifts the shrinking bar.
			// For example, hp 10 after a 4-point hit leaves 6, width 21 / (10 / 6) = 12.6 and x
			// offset (21 - 12.6) / 100 = 0.084. Zero or less goes to Dead instead.
			hpProgress.transform.localScale = new Vector2 (maxScaleX / (hp / currentHp), hpProgress.transform.localScale.y);
			hpProgress.transform.localPosition = new Vector3((maxScaleX - hpProgress.transform.localScale.x) / 100, hpProgress.transform.localPosition.y, hpProgress.transform.localPosition.z);
			Invoke ("Disable", 0.5f);
			eff.Enable (transform, other.transform.parent);
		} else {
			Dead ();
		}
		audioSource.Play ();
	}
	
	private void Dead()
	{
		mpManager.MP += 5;
		animator.SetBool ("Dead", true);
		GetComponent<BoxCollider2D> ().enabled = false;
		GetComponent<Rigidbody2D> ().isKinematic = true;
		// Destroy is deferred to the end of the frame, so childCount stays fixed while the loop
		// runs; the body itself is removed 0.3 seconds later.
		for (int i = 0; i < transform.childCount; i++) {
			Destroy(transform.GetChild(i).gameObject);
		}
		Invoke ("Delete", 0.3f);
	}

	void Delete () {
		Destroy (gameObject);
	}

	private void Disable()
	{
		hpBack.SetActive (false);
	} 
}
