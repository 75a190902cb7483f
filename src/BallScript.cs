/*
 * Drives one ball: it waits at a fixed start pose, turns a mouse drag into a launch, scores or
 * collects pickups on trigger contact, and returns once a despawn countdown ends. Update reads
 * input only while the ball is unswiped; after Launch sets bSwiped, Update counts down
 * thrownDeltaTime, which a stop, the basket or the floor can start. When the countdown ends,
 * shared counters in ObjManagerScript and SaveLoadScript decide whether the basket moves, a ball
 * is used up, or the game ends. ReturnBall then resets the ball or deactivates it.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
	/// <summary>
	/// Start position and z rotation, applied in Awake and again in ReturnBall.
	/// </summary>
	public Vector3 Position;

	public float ZRotation;

	public float LaunchTorque;

	public float ShortMagnitude;
	public float MidMagnitude;
	public float LongMagnitude;

	public float ShortSpeed;
	public float MidSpeed;
	public float LongSpeed;

	/// <summary>
	/// Longest hold, in seconds, before a held press launches on its own.
	/// </summary>
	public float SwipeTimer;

	public GameObject PuffFX;

	public GameObject ExtraPointFX;

	/// <summary>
	/// A bounce plays sound only if either velocity component exceeds this.
	/// </summary>
	public float SoundPlayBackMinMovement;

	private Vector2 startTouchPos;
	private Vector2 endTouchPos;

	/// <summary>
	/// Despawn countdown in seconds; below 1 it also serves as the sprite alpha.
	/// </summary>
	private float thrownDeltaTime;

	private float deltaTime;

	private bool shouldDespawn;

	public bool bSwiped { get; set; }
	public bool bHasScoredBasket { get; set; }

	private bool isTouched;
	private bool isMouseDown;
	private bool isContinuousSpawn;

	public int pointValue { get; set; }

	AudioSource aSource;
	private float defaultVolume;

	private void Awake()
	{
		transform.position = Position;
		transform.rotation = Quaternion.Euler(0f, 0f, ZRotation);
		// Counter-rotates the extra point image so it cancels the ball's tilt.
		if (ZRotation != 0f)
			ExtraPointFX.transform.localRotation = Quaternion.Euler(0f, 0f, -ZRotation);

		isTouched = false;
		isMouseDown = false;
		isContinuousSpawn = false;

		bSwiped = false;
		bHasScoredBasket = false;
		shouldDespawn = false;

		thrownDeltaTime = 0f;
		deltaTime = 0f;

		SetPoint(1, null);
		GetComponent<SpriteRenderer>().color = Color.white;

		aSource = GetComponent<AudioSource>();
		// Kept so the volume lowered by late bounces can be restored in ReturnBall.
		defaultVolume = aSource.volume;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		switch (other.gameObject.tag)
		{
			case "Bucket":
				// Scores once per throw and only after a swipe; a 1.5 second despawn then begins.
				if (!bHasScoredBasket && bSwiped)
				{
					ObjManagerScript.ScriptObject.bShouldMoveBasket = true;
					ObjManagerScript.ScriptObject.DisplayScoreFX(pointValue);
					bHasScoredBasket = true;
					MainGameScript.ScriptObject.Score += pointValue;
					UIScript.ScriptObject.GameplayUI.Score.text = MainGameScript.ScriptObject.Score.ToString();
					Debug.Log("BUCKET TRIGGERED: START DESPAWN");
					shouldDespawn = true;
					thrownDeltaTime = 1.5f;
				}
				break;

			case "Experience":
				ObjManagerScript.ScriptObject.DisplayItemFX(new Color(1f, 0.4f, 0f), other.transform.position);
				UIScript.ScriptObject.GameplayUI.PlayerLevelUI.GainExperience(1); //+1 exp
				other.gameObject.SetActive(false); //remove from scene
				Debug.Log("EXPERIENCE TRIGGERED: +1 EXP");
				break;

			case "Star":
				ObjManagerScript.ScriptObject.DisplayItemFX(new Color(1f, 1f, 0f), other.transform.position);
				other.gameObject.SetActive(false); //remove from scene
				SaveLoadScript.StarCount++; //+1 star
				UIScript.ScriptObject.GameplayUI.StarCount.text = SaveLoadScript.StarCount.ToString();
				Debug.Log("STAR TRIGGERED: +1 STAR");
				SaveLoadScript.Save();
				break;

			case "MultipleBalls":
				ObjManagerScript.ScriptObject.DisplayItemFX(new Color(0.4f, 1f, 1f), other.transform.position);
				other.gameObject.SetActive(false); //remove from scene
				GameObject ball1 = ObjManagerScript.ScriptObject.GetBall();
				GameObject ball2 = ObjManagerScript.ScriptObject.GetBall();
				ball1.transform.position = gameObject.transform.position;
				ball2.transform.position = gameObject.transform.position;
				// Both new balls get this ball's speed with directions turned 15 degrees either
				// way: velocity (10, 0) gives about (9.66, 2.59) and (9.66, -2.59).
				float rotation = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x); //in radians
				rotation += 15 * (Mathf.PI / 180f);
				float xCoor = (GetComponent<Rigidbody2D>().velocity.magnitude) * Mathf.Cos(rotation); //bounce coordinates for ball 1
				float yCoor = (GetComponent<Rigidbody2D>().velocity.magnitude) * Mathf.Sin(rotation);
				ball1.GetComponent<Rigidbody2D>().velocity = new Vector2(xCoor, yCoor); //assign velocity for ball 1
				rotation = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x); //reset rotation
				rotation -= 15 * (Mathf.PI / 180f);
				xCoor = (GetComponent<Rigidbody2D>().velocity.magnitude) * Mathf.Cos(rotation); //bounce coordinates for ball 2
				yCoor = (GetComponent<Rigidbody2D>().velocity.magnitude) * Mathf.Sin(rotation);
				ball2.GetComponent<Rigidbody2D>().velocity = new Vector2(xCoor, yCoor); //assign velocity for ball 2
				ball1.GetComponent<BallScript>().bSwiped = true;
				ball2.GetComponent<BallScript>().bSwiped = true;
				ObjManagerScript.ScriptObject.BallInPlay = false;
				Debug.Log("BALL: " + gameObject.transform.rotation.eulerAngles.z);
				Debug.Log("BALLL: " + ball1.transform.rotation.eulerAngles.z);
				Debug.Log("BALLR: " + ball2.transform.rotation.eulerAngles.z);
				// Each despawn decrements this, and turn-end bookkeeping waits until it reaches 0.
				ObjManagerScript.ScriptObject.MultipleBallCount = 3;
				break;

			case "ContinuousShot":
				ObjManagerScript.ScriptObject.DisplayItemFX(new Color(0.6f, 0.6f, 0.2f), other.transform.position);
				other.gameObject.SetActive(false); //remove from scene
				ObjManagerScript.ScriptObject.EnableContinuousBallSpawn(true);
				break;
		}
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		switch (col.gameObject.tag)
		{
			case "Floor":
				// Starts the countdown only if none is running, so a basket's 1.5 seconds is not
				// replaced by 2.
				if (!shouldDespawn && bSwiped)
				{
					thrownDeltaTime = 2f;
					shouldDespawn = true;
					Debug.Log("HIT FLOOR: START DESPAWN");
				}
				break;
		}

		//play bounce sound
		if(SaveLoadScript.SoundOption)
		{
			if(!aSource.isPlaying && bSwiped && (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > SoundPlayBackMinMovement ||
				Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) > SoundPlayBackMinMovement))
			{
				// During despawn each bounce lowers volume by a third of the default, so the third
				// such bounce brings it to about zero until ReturnBall restores it.
				if (shouldDespawn)
					aSource.volume -= defaultVolume / 3f;
				aSource.Play();
			}
		}
			
	}

	private void Update()
	{
		if(MainGameScript.ScriptObject.GameStarted)
		{
			//process swipe
			if (bSwiped)
			{
				//when ball speed is too low/ball is stationary, start despawn
				if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= 0.01 && Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) <= 0.01 && !shouldDespawn)
				{
					// A swiped ball slower than 0.01 on both axes gets a 3 second countdown.
					shouldDespawn = true;
					thrownDeltaTime = 3f;
				}

				if (shouldDespawn)
				{
					//despawn timer start
					if (thrownDeltaTime > 0f)
					{
						thrownDeltaTime -= Time.deltaTime;
						// The last second fades the ball: with 0.4 s left the alpha is 0.4.
						if (thrownDeltaTime < 1f)
						{
							Color newAlpha = new Color(1f, 1f, 1f, thrownDeltaTime);
							GetComponent<SpriteRenderer>().color = newAlpha;
							if (ExtraPointFX.activeInHierarchy)
							{
								// The animator is switched off so it cannot override the fading
								// colour.
								ExtraPointFX.GetComponent<Animator>().enabled = false;
								ExtraPointFX.GetComponent<SpriteRenderer>().color = newAlpha;
							}
								
						}
						return;
					}
					else //once timer ends, return the ball
					{
						if(ObjManagerScript.ScriptObject.MultipleBallCount > 0)
							ObjManagerScript.ScriptObject.MultipleBallCount--;

						// Turn-end effects run only when neither this ball nor the manager is in
						// continuous spawn and no extra balls remain: a scored basket moves,
						// otherwise one ball is taken from BallCount, and with none left the game
						// is over.
						if(!isContinuousSpawn && !ObjManagerScript.ScriptObject.ContinuousSpawnBall && ObjManagerScript.ScriptObject.MultipleBallCount == 0)
						{
							if (ObjManagerScript.ScriptObject.bShouldMoveBasket)
								ObjManagerScript.ScriptObject.MoveBasket(false);
							else if (SaveLoadScript.BallCount > 0)
							{
								SaveLoadScript.BallCount--;
								UIScript.ScriptObject.GameplayUI.UpdateBallCountUI();
							}
							else
								UIScript.ScriptObject.GameplayUI.GameOver(true);
						}
								
						ReturnBall();
					}
				}
			}
			else
			{
				//process touch
				if (!ObjManagerScript.ScriptObject.SwipeAllowed)
					ClearSwipe();

				else if (!isTouched)
				{
					// Pressing records the start point; the end point is taken on release or once
					// the hold reaches SwipeTimer, then Launch runs.
					if (Input.GetMouseButton(0))
					{
						if (isMouseDown)
						{
							deltaTime += Time.deltaTime;
							if (deltaTime >= SwipeTimer)
							{
								endTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
								isMouseDown = false;
								Launch();
							}
						}
						else
						{
							isMouseDown = true;
							startTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						}
					}
					else
					{
						if (isMouseDown)
						{
							endTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
							isMouseDown = false;
							Launch();
						}
					}
				}
			}
		}
		else if(bSwiped)
		{
			// Once the game stops, a thrown ball returns at once.
			ReturnBall();
		}
	}

	//sets point to ball based on ball point type
	public void SetPoint(int point, Sprite img)
	{
		//1 point
		if(point == 1)
		{
			// Values other than 1, 2 or 3 leave pointValue and the image unchanged.
			pointValue = point;
			ExtraPointFX.SetActive(false); //disable "extra point" image
		}
		//2pt or 3pt card
		else if(point == 2 || point == 3)
		{
			pointValue = point;
			ExtraPointFX.GetComponent<SpriteRenderer>().sprite = img; //turn on picture
			ExtraPointFX.SetActive(true);
		}
	}

	public void ReturnBall()
	{
		// Clears motion and puts the ball back at its start pose with all throw state reset.
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0f;
		transform.position = Position;
		transform.rotation = Quaternion.Euler(0f, 0f, ZRotation);
		bSwiped = false;
		bHasScoredBasket = false;
		shouldDespawn = false;
		isContinuousSpawn = false;
		isTouched = false;
		thrownDeltaTime = 0f;
		deltaTime = 0f;
		aSource.volume = defaultVolume;

		GetComponent<SpriteRenderer>().color = Color.white;
		ExtraPointFX.GetComponent<Animator>().enabled = true;
		ExtraPointFX.GetComponent<SpriteRenderer>().color = Color.white;


		//prep for poof fx
		PuffFX.SetActive(true);
		if(SaveLoadScript.SoundOption)
		{
			PuffFX.GetComponent<AudioSource>().Play();
		}

		//reset ball effect
		SetPoint(1, null);

		//special case: single ball ends, despawn multiple balls
		if (ObjManagerScript.ScriptObject.ContinuousSpawnBall || ObjManagerScript.ScriptObject.GetNumActiveBalls() > 1 || !MainGameScript.ScriptObject.GameStarted)
			gameObject.SetActive(false);
		else
		{
			//reset card
			ObjManagerScript.ScriptObject.BallInPlay = true;
			// Reached only when continuous spawn is off, no more than one ball is active and the
			// game is running; the ball stays and cards and help are enabled again.
			UIScript.ScriptObject.GameplayUI.Cards.ResetToggleImage();
			UIScript.ScriptObject.GameplayUI.HelpButton.interactable = true;
		}
	}

	/// <summary>
	/// Drops swipe and despawn flags without moving the ball; used when swiping is not allowed and
	/// for drags that are too short.
	/// </summary>
	public void ClearSwipe()
	{
		bSwiped = false;
		shouldDespawn = false;
		isContinuousSpawn = false;
		isTouched = false;
		isMouseDown = false;
	}

	private void Launch()
	{
		Vector2 direction = endTouchPos - startTouchPos;
		// Drags shorter than 0.5 world units are ignored.
		if(direction.magnitude < 0.5f)
		{
			ClearSwipe();
			return;
		}

		bSwiped = true;
		float multiplyBy = 20f;
		// Launch speed is always 20 whatever the drag length: a drag of (3, 4) gives velocity (12,
		// 16).
		direction = direction.normalized * multiplyBy;
		GetComponent<Rigidbody2D>().velocity = direction;

		if (LaunchTorque > 0)
			GetComponent<Rigidbody2D>().AddTorque(LaunchTorque, ForceMode2D.Impulse);

		//reset values
		deltaTime = 0f;

		Debug.Log("VELOCITY: " + direction);
		ObjManagerScript.ScriptObject.BallInPlay = false;

		//is continuous spawn ball
		if (ObjManagerScript.ScriptObject.ContinuousSpawnBall)
			isContinuousSpawn = true;

		//disable card
		UIScript.ScriptObject.GameplayUI.Cards.DisableButton();
		// Help stays disabled until ReturnBall re-enables it.
		UIScript.ScriptObject.GameplayUI.HelpButton.interactable = false;

		//disable poofFX
		PuffFX.SetActive(false);
	}
}
