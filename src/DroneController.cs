/*
 * Drives a drone's Rigidbody from tilt or touch-joystick input. Update reads and smooths the
 * input, turns it into a sideways and vertical move vector hMove, banks the body and may trigger a
 * barrel roll. FixedUpdate turns hMove and the eased accelerationFactor into forces, keeps a
 * forward speed floor and height limits, and sets drag from speed and climb. Static and UI events
 * subscribed in OnEnable switch between physics and kinematic modes, grant or remove control,
 * pause, push with wind, and start or stop accelerating. Braking drains a static charge which,
 * once empty, forces acceleration back on.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityStandardAssets.CrossPlatformInput;

public class DroneController : MonoBehaviour, IResetToDefaults
{
	/// <summary>
	/// Raised when acceleration starts, when it stops (also on reset), and at the end of each flip;
	/// each is invoked only after a null check, so having no subscribers is fine.
	/// </summary>
	public static event Action droneAccelerating, droneStopping, flipComplete;
	
	/// <summary>
	/// Holds the Rigidbody and Drone component cached in Awake; flips roll this object, while the
	/// lean tweens rotate the controller's own gameObject.
	/// </summary>
	public GameObject Drone_GO;	
	#region Global vars

	/// <summary>
	/// Forward speed floor outside race-to-finish levels, and also the speed unit in the drag
	/// formula of SetDragForCurrentSpeed.
	/// </summary>
	private const float minSpeedConst = 50f;
	private const int forwardLeanAngleMax = 15;
	private const float RotateFactorMax = 50f;
	private const float maxUpDownFactor = 1.5f;
	private const float maxDrag = 22f;
	private const float autoBrakeDuration = 3f;
	/// <summary>
	/// Smoothed horizontal input must exceed this magnitude to start a flip; the sign of the input
	/// picks the roll direction.
	/// </summary>
	private const float minAmtForFlip = 0.15f;
	private const float inputLerpFactor = 30f;
	
	public const float maxBrakeChargeVal = 100f;
	
	private float accFactorMaxTime = 2f;
	
	private Vector3 calibratedAcceleration = Vector3.zero;
	private Vector3 inputCalibrated = Vector3.zero;

	private bool isAccelerating;
	private bool isMovingRight, isMovingLeft;
	private bool flipPressed;
	private bool isFlipping;
	/// <summary>
	/// canFlip_A turns true once the forward-lean tween finishes, and canFlip_B once the flip-press
	/// fade of flipFactor finishes; a flip needs both.
	/// </summary>
	private bool canFlip_A;
	private bool canFlip_B;
	private bool isPaused;
	private bool canControl;
	/// <summary>
	/// When true, Update and FixedUpdate skip all input and physics; set for showcase and
	/// multiplayer peer drones.
	/// </summary>
	private bool isManualMoveMode;
	private bool isInvertYJoystick;
	
	private Vector3 InputVector;
	
	private Rigidbody rb;
	private Vector3 finalRBPos;

	private Drone droneScript;

	private float defaultDrag;
	private float absAccX;

	private int forwardBackwardLeanTweenID;
	private int accelerationFactorTweenID;
	private int accelerationMultTweenID;
	private int leftRightLeanTweenID;
	private int autoDefVelocityTweenID;
	
	/// <summary>
	/// Per-session forward speed floor: 0 in race-to-finish levels, otherwise minSpeedConst.
	/// </summary>
	private float minSpeedSession;

	private float curSpeed;

	private float upDownFactor;
	/// <summary>
	/// Input clamp limit, also used as the (1 - value) scale in normalization; GetSensitivityAndMap
	/// sets it to 0.4 for the accelerometer and 0.5 otherwise.
	/// </summary>
	private float maxInputAxisVal = 0.25f;
	private float handlingMoveFactor = 24f;
	
	//movement from wind zones
	private bool isInsideWindZone;
	private float windZoneSpeed;
	private WindSource.WindDirection windZoneDir;
	private float windMoveX, windMoveY;
	private int windZoneTweenID;
	/// <summary>
	/// Sideways and vertical step computed in Update; FixedUpdate applies it as a force multiplied
	/// by MovementForceFactor.
	/// </summary>
	private Vector3 hMove;
	
	/// <summary>
	/// flipMove adds a sideways push during a roll; flipFactor scales steering and banking, fading
	/// to 0 while the flip button is held and back to 1 afterwards.
	/// </summary>
	private float flipMove;
	private float flipFactor;
	private int flipFactorTweenID;
	
	private Drone.DroneMode droneMode;

	private Vector3 prevInpVect;
	private Vector3 currInpVect;
	private float rotateFactor;
	private float accelerationFactor;
	/// <summary>
	/// Trails the Rigidbody position; the vertical gap between the two tells SetDragForCurrentSpeed
	/// whether the drone is climbing or diving.
	/// </summary>
	private Vector3 lerpedPositionVector;
	private Vector3 velBeforePause;
	private Vector3 angVelBeforePause;
	private Vector3 eulersBeforePause;
	/// <summary>
	/// Stop request deferred while a flip runs; FlipComplete invokes it and then clears it.
	/// </summary>
	private Action flipCompleteAction;
	/// <summary>
	/// Static and public, so it is shared by every instance and readable elsewhere. It drains at 20
	/// per second while braking (100 to empty in 5 s) and refills at 2.5 per second while
	/// accelerating (40 s from empty).
	/// </summary>
	public static float currBrakeChargeVal = maxBrakeChargeVal;
	private const float brakeDrainFactor = 20f;
	private const float brakeFillFactor = 2.5f;
	/// <summary>
	/// True for 0.5 s after the charge runs out; StopAccelerate ignores the brake during that time.
	/// </summary>
	public static bool isBrakeChargeCoolDown;
	private const float brakeChargeCoolDownTime = 0.5f;
	private Coroutine brakeDrainCR;
	private Coroutine brakeFillCR;
	private const float MovementForceFactor = 500f;
	private const float minDrag = 6f;

	#endregion

	/// <summary>
	/// Subscriptions mirror the removals in OnDisable, so a disabled controller receives no events.
	/// </summary>
	private void OnEnable ()
	{
		UIMainGame.buttonDown += UIMainGame_buttonDown;
		UIMainGame.buttonUp += UIMainGame_buttonUp;
		UIMainGame.giveControlToUser += GiveControlToUserAtStart;
		GameManager.pauseGame += GameManager_pauseGame;
		GameManager.resumeGame += GameManager_resumeGame;
		Drone.droneSpawned += Drone_droneSpawned;
		Drone.droneSpawnMultiplayerPeer += Drone_droneSpawnMultiplayerPeer;
		ScoringSystem.RTM_GameEnded += ScoringSystem_RTM_GameEnded;
		UISettings.settingsChanged += UISettings_settingsChanged;
		WindSource.windZoneEntered += WindSource_windZoneEntered;
		WindSource.windZoneExited += WindSource_windZoneExited;
	}

	private void OnDisable ()
	{
		UIMainGame.buttonDown -= UIMainGame_buttonDown;
		UIMainGame.buttonUp -= UIMainGame_buttonUp;
		UIMainGame.giveControlToUser -= GiveControlToUserAtStart;
		GameManager.pauseGame -= GameManager_pauseGame;
		GameManager.resumeGame -= GameManager_resumeGame;
		Drone.droneSpawned -= Drone_droneSpawned;
		Drone.droneSpawnMultiplayerPeer -= Drone_droneSpawnMultiplayerPeer;
		ScoringSystem.RTM_GameEnded -= ScoringSystem_RTM_GameEnded;
		UISettings.settingsChanged -= UISettings_settingsChanged;
		WindSource.windZoneEntered -= WindSource_windZoneEntered;
		WindSource.windZoneExited -= WindSource_windZoneExited;
	}

	void UISettings_settingsChanged ()
	{
		GetSensitivityAndMap();
		GetInvertYSettings();
	}

	/// <summary>
	/// At game end, input stops and the body is frozen in place.
	/// </summary>
	void ScoringSystem_RTM_GameEnded ()
	{
		canControl = false;
		rb.isKinematic = true;
	}

	/// <summary>
	/// Reacts only to the event for this controller's own drone; the peer is made kinematic and
	/// taken out of local input and physics.
	/// </summary>
	void Drone_droneSpawnMultiplayerPeer (Drone drscript)
	{
		if (droneScript.Equals(drscript))
		{
			isManualMoveMode = true;
			rb.isKinematic = true;
			canControl = false;
			droneMode = Drone.DroneMode.MultiplayerPeer;
		}
	}

	/// <summary>
	/// Showcase drones become kinematic and hover, and Normal drones get physics. A respawn
	/// restores control and resumes accelerating at once, while a first spawn waits for
	/// giveControlToUser. Flip, banking, speed floor and stat-derived values are then reset.
	/// </summary>
	void Drone_droneSpawned (Drone drscript, Drone.DroneMode mode, bool isRespawn)
	{
		if (droneScript.Equals(drscript))
		{
			droneMode = mode;
			if (mode == Drone.DroneMode.Showcase)
			{
				isManualMoveMode = true;
				rb.isKinematic = true;
				if (mode == Drone.DroneMode.Showcase)
				{
					StartCoroutine (DroneShowcaseHover ());
				}
			}
			if (mode == Drone.DroneMode.Normal)
			{
				rb.isKinematic = false;
				isManualMoveMode = false;
			}
			if (isRespawn)
			{
				canControl = true;
				StartAccelerate();
			}
			else
			{
				canControl = false;
			}
			flipFactor = 1f;
			rotateFactor = RotateFactorMax;
			// The null check lets spawns outside a loaded level fall back to the normal speed
			// floor.
			if (CurrentGame.currentLevelData != null && CurrentGame.currentLevelData._gameType == GameType.RTMRaceToFinish)
			{
				minSpeedSession = 0f;
			}
			else
			{
				minSpeedSession = minSpeedConst;
			}
			// Reloads acceleration time and input settings so the values match this drone's
			// current stats and preferences.
			SetAccelerationMaxTime();
			GetSensitivityAndMap();
			GetInvertYSettings();
		}
	}

	void GameManager_resumeGame ()
	{
		// Pause and resume apply only to Normal drones outside race-to-finish levels;
		// recalibration on resume runs regardless, so the current holding angle becomes neutral.
		if (droneMode == Drone.DroneMode.Normal && CurrentGame.currentLevelData._gameType != GameType.RTMRaceToFinish)
		{
			isPaused = false;
			ResumeDrone ();
		}
		CalibrateAccelerometer ();
	}

	void GameManager_pauseGame ()
	{
		if (droneMode == Drone.DroneMode.Normal && CurrentGame.currentLevelData._gameType != GameType.RTMRaceToFinish)
		{
			isPaused = true;
			PauseDrone ();
		}
	}

	void WindSource_windZoneExited ()
	{
		if (droneMode == Drone.DroneMode.Normal)
		{
			// Eases the wind to 0 over 0.5 s, then clears the zone flag. The id is kept so
			// entering a zone can cancel this tween; otherwise its completion could clear the flag
			// while the drone is inside the new zone.
			windZoneTweenID = LeanTween.value(gameObject, windZoneSpeed, 0f, 0.5f).setOnUpdate(
				(float val) => 
				{
					windZoneSpeed = val;
				}).setOnComplete(() =>
				{
					isInsideWindZone = false;
				}).setEase(LeanTweenType.easeOutQuart).uniqueId;
		}
	}

	void WindSource_windZoneEntered (WindSource.WindSpeed speed, WindSource.WindDirection dir)
	{
		if (droneMode == Drone.DroneMode.Normal)
		{
			LeanTween.cancel(windZoneTweenID);
			isInsideWindZone = true;
			windZoneDir = dir;
			// The speed enum value, cast to float, is the target wind speed.
			LeanTween.value(gameObject, 0f, (float) speed, 0.2f).setOnUpdate(
				(float val) => 
				{
					windZoneSpeed = val;
				}).setEase(LeanTweenType.easeOutQuart);
		}
	}

	void UIMainGame_buttonUp (UIMainGame.ButtonType type)
	{
		if (droneMode == Drone.DroneMode.Normal)
		{	
			switch (type)
			{
				case UIMainGame.ButtonType.Accelerate:
					StopAccelerate();
					break;
				case UIMainGame.ButtonType.Flip:
					FlipReleased();
					break;
				// Brake works as the inverse of accelerate: pressing it stops accelerating and
				// releasing it resumes.
				case UIMainGame.ButtonType.Brake:
					StartAccelerate();
					break;
			}
		}
	}

	void UIMainGame_buttonDown (UIMainGame.ButtonType type)
	{
		if (droneMode == Drone.DroneMode.Normal)
		{
			switch (type)
			{
				case UIMainGame.ButtonType.Accelerate:
					StartAccelerate();
					break;
				case UIMainGame.ButtonType.Flip:
					FlipPressed();
					break;
				case UIMainGame.ButtonType.Brake:
					StopAccelerate();
					break;
			}
		}
	}

	void GiveControlToUserAtStart ()
	{
		if (droneMode == Drone.DroneMode.Normal)
		{
			CalibrateAccelerometer();
			canControl = true;
			StartAccelerate();
		}
	}

	#region Unity methods
	
	private void Awake ()
	{
		// Starting drag is cached so auto-brake, halts and resets can restore it.
		rb = Drone_GO.GetComponent<Rigidbody>();
		droneScript = Drone_GO.GetComponent<Drone>();
		defaultDrag = rb.drag;
		rotateFactor = RotateFactorMax;
		accelerationFactor = 0;
	}


	private void FixedUpdate ()
	{
		if (!isManualMoveMode)
		{
			
			// Forward push in Acceleration mode, so mass is ignored, scaled by the eased 0–1
			// accelerationFactor.
			rb.AddForce(Vector3.forward * GetAcceleration() * accelerationFactor, ForceMode.Acceleration);
			rb.AddForce(new Vector3(hMove.x * MovementForceFactor, hMove.y * MovementForceFactor, 0));


			// Below the floor, the whole velocity is replaced and any sideways or vertical
			// component is dropped. For example, with a floor of 50 and a forward speed of 30,
			// velocity becomes forward × 50.
			if (transform.InverseTransformDirection(rb.velocity).z < minSpeedSession)
			{
				rb.velocity = Drone_GO.transform.forward * minSpeedSession;
			}

			if (rb.position.y > 215f)
			{
				rb.position = new Vector3(rb.position.x, 215f, rb.position.z);
			}
		
			// A height floor of 10 applies only while the local player's drone is respawning.
			if (GameManager.Instance.LocalPlayerDroneScript.isRespawning)
			{
				if (rb.position.y < 10f)
				{
					rb.position = new Vector3(rb.position.x, 10f, rb.position.z);
				}
			}
			SetDragForCurrentSpeed ();
		
			// Lerp weight is 30 × fixedDeltaTime, for example 0.6 with a 0.02 step.
			lerpedPositionVector = Vector3.Lerp(lerpedPositionVector, rb.position, inputLerpFactor * Time.fixedDeltaTime);
		}	
	}
	
	private void Update ()
	{
	
		if (!isManualMoveMode)
		{
			if (GameManager.Instance.ControlType == Controls.Accelerometer)
			{
				// In the accelerometer path, x and y are raw tilt and only z is taken relative to
				// the calibrated tilt.
				inputCalibrated = GetAccelerometer(Input.acceleration);			
				InputVector = new Vector3(Input.acceleration.x, Input.acceleration.y, inputCalibrated.z);
				InputVector = GetNormalizedInputVectorForAccelerometer(InputVector);
			}
			else
			{
				InputVector = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0f, CrossPlatformInputManager.GetAxis("Vertical")); 
				InputVector.z = isInvertYJoystick ? -InputVector.z : InputVector.z;
				InputVector = GetNormalizedInputVectorForTouchJoystick(InputVector);
			}

			// Input is smoothed before the pause and control check, so the smoothing state keeps
			// following the device even when movement is blocked.
			InputVector = GetLerpedInputVector(InputVector);

			AdjustVerticalSensitivityFactor();
			if (!isPaused && canControl)
			{
				InputMovement ();
				InputRotate ();
				curSpeed = droneScript.GetSpeed();
			
				// A flip needs the button held, acceleration on, the lean and fade tweens
				// finished, no roll already running, and a clear sideways input.
				if (flipPressed && isAccelerating && canFlip_A && canFlip_B && !isFlipping && Mathf.Abs (InputVector.x) > minAmtForFlip)
				{
					TriggerFlip((int)Mathf.Sign(InputVector.x));
				}
			}
		}
	}

	#endregion
	
	
	private void AdjustVerticalSensitivityFactor () 
	{
		upDownFactor = 1.25f;
	}

	#region Input
	
	/// <summary>
	/// Wind is scaled by (1 - aerodynamics / 200). For example, aerodynamics 40 and speed s blowing
	/// left gives -s × 7 × 0.8 = -5.6s; up and down use 3 instead of 7.
	/// </summary>
	private void InputMovement ()
	{
		windMoveX = 0;
		windMoveY = 0;
		
		if (isInsideWindZone)
		{
			switch (windZoneDir)
			{
				case WindSource.WindDirection.Left:
					windMoveX = -windZoneSpeed * 7f * (1f - GetAerodynamics () / 100f / 2f);
					break;
				case WindSource.WindDirection.Right:
					windMoveX = windZoneSpeed * 7f * (1f - GetAerodynamics () / 100f / 2f);
					break;
				case WindSource.WindDirection.Up:
					windMoveY = windZoneSpeed * 3f * (1f - GetAerodynamics () / 100f / 2f);
					break;
				case WindSource.WindDirection.Down:
					windMoveY = -windZoneSpeed * 3f * (1f - GetAerodynamics () / 100f / 2f);
					break;
			}
		}

		// x combines steering × flipFactor, wind and flipMove × 100, each per fixed step; y
		// combines vertical input divided by upDownFactor (1.25) and wind. z stays 0 because
		// forward motion is handled separately.
		hMove = new Vector3 (GetMovementXbasedOnInput (InputVector) * Time.fixedDeltaTime * flipFactor + windMoveX * Time.fixedDeltaTime + flipMove * Time.fixedDeltaTime * 100f, GetMovementYBasedOnInput (InputVector) * Time.fixedDeltaTime / upDownFactor + windMoveY * Time.fixedDeltaTime, 0f);

		finalRBPos = rb.position + hMove;
		
		if (finalRBPos.y > 200f)
		{
			finalRBPos.y = 200f;
		}
	}

	/// <summary>
	/// Exponential smoothing: each call moves a fixed fraction from the previous result toward the
	/// new input.
	/// </summary>
	private Vector3 GetLerpedInputVector (Vector3 inpVec)
	{
		currInpVect = Vector3.Lerp (prevInpVect, inpVec, Time.fixedDeltaTime * inputLerpFactor);
		prevInpVect = currInpVect;
		return currInpVect;
	}


	private void InputRotate ()
	{
		if (!flipPressed)
		{
			// Bank angle is -x × 50 × flipFactor; for example, x = 0.3 at full flipFactor gives
			// -15°. The angle is left alone while the flip button is held.
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -InputVector.x * rotateFactor * flipFactor);			
		}
	}

	private void StartAccelerate ()
	{
		// During a flip, this only cancels a deferred stop; otherwise it requires that
		// acceleration is currently off.
		if (canControl && (!isAccelerating || isFlipping))
		{
			CancelAutoBrake ();
			if (!isFlipping)
			{
				isAccelerating = true;
				canFlip_A = false;
				LeanTween.cancel(forwardBackwardLeanTweenID);
				forwardBackwardLeanTweenID = LeanTween.rotateX(gameObject, forwardLeanAngleMax, 0.5f).setOnComplete(()=> canFlip_A = true).uniqueId;
				LeanTween.cancel(accelerationFactorTweenID);	
				// The start value snaps down to 0, 0.25, 0.5 or 0.75 (0.6 gives 0.5, 0.3 gives
				// 0.25, 0.1 gives 0), then eases to 1 over accFactorMaxTime along the drone curve.
				accelerationFactorTweenID = LeanTween.value(gameObject, accelerationFactor < 0.5f ? accelerationFactor < 0.25f ? 0f : 0.25f : accelerationFactor < 0.75f ? 0.5f : 0.75f, 1f, accFactorMaxTime).setOnUpdate(
				(float val) => 
				{
					accelerationFactor = val;
				}).setEase(GameManager.Instance.droneAccCurve).uniqueId;
				// Starting the refill also stops any drain.
				StartBrakeFill();
				if (droneAccelerating != null)
				{
					droneAccelerating ();
				}
			}
			else
			{
				flipCompleteAction = null;
			}
		}
	}

	private void StopAccelerate ()
	{
		// Refused during cooldown. During a flip, the stop is stored in flipCompleteAction,
		// replacing any earlier request, and runs when the roll ends.
		if (canControl && isAccelerating && !isBrakeChargeCoolDown)
		{
			if (isFlipping)
			{
				flipCompleteAction = () =>
				{
					isAccelerating = false;
					canFlip_A = false;
					LeanTween.cancel(forwardBackwardLeanTweenID);
					forwardBackwardLeanTweenID = LeanTween.rotateX(gameObject, 0f, 0.3f).setOnComplete(()=> canFlip_A = true).uniqueId;
					LeanTween.cancel(accelerationFactorTweenID);
					accelerationFactorTweenID = LeanTween.value(gameObject, accelerationFactor, 0f, accFactorMaxTime / 2).setOnUpdate(
						(float val) =>
						{
							accelerationFactor = val;
						}).uniqueId;
					StartBrakeDrain();
					if (droneStopping != null)
					{
						droneStopping ();
					}
				};
			}
			else
			{
				isAccelerating = false;
				canFlip_A = false;
				LeanTween.cancel(forwardBackwardLeanTweenID);
				// canFlip_A stays false until the lean-back finishes; deceleration takes half the
				// acceleration time.
				forwardBackwardLeanTweenID = LeanTween.rotateX(gameObject, 0f, 0.3f).setOnComplete(()=> canFlip_A = true).uniqueId;
				LeanTween.cancel(accelerationFactorTweenID);
				accelerationFactorTweenID = LeanTween.value(gameObject, accelerationFactor, 0f, accFactorMaxTime / 2).setOnUpdate(
					(float val) =>
					{
						accelerationFactor = val;
					}).uniqueId;
				StartBrakeDrain();
				if (droneStopping != null)
				{
					droneStopping ();
				}
			}		
		}
	}

	/// <summary>
	/// Zeroes acceleration and lean at once, with no tween and no event.
	/// </summary>
	private void StopAccelerateImmediate ()
	{
		isAccelerating = false;
		LeanTween.cancel(forwardBackwardLeanTweenID);
		accelerationFactor = 0f;
		transform.localEulerAngles = Vector3.zero;
	}

	private void AutoBrake ()
	{
		LeanTween.cancel(autoDefVelocityTweenID);
		// Ramps drag from its current value to maxDrag over a handling-based duration, then snaps
		// it back to the default.
		autoDefVelocityTweenID = LeanTween.value(gameObject, (float val) =>
		{
			rb.drag = val;
		}, rb.drag, maxDrag, GetBrakeDuration()).setOnComplete(() =>
		{
			rb.drag = defaultDrag;
		}).uniqueId;
	}

	private float GetBrakeDuration ()
	{
		// Handling is passed to the helper with the point pairs (20, 2.5) and (100, 1).
		return VELTEREL_Utilities.GetLinearlyInterpolatedYForX(GetHandling(), 20f, 2.5f, 100f, 1f);
	}	
	
	private void HaltDrone ()
	{
		StopAccelerateImmediate ();
		LeanTween.cancel (autoDefVelocityTweenID);
		rb.drag = defaultDrag;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
	}
	
	private void CancelAutoBrake ()
	{
		LeanTween.cancel(autoDefVelocityTweenID);
		rb.drag = defaultDrag;
	}
	
	/// <summary>
	/// Fades flipFactor to 0 over 0.5 s, which mutes steering and banking; canFlip_B is set only
	/// when the fade ends.
	/// </summary>
	private void FlipPressed ()
	{
		flipPressed = true;
		LeanTween.cancel(flipFactorTweenID);	
		canFlip_B = false;
		flipFactorTweenID = LeanTween.value(gameObject, (float val) => 
		{
			flipFactor = val;
		}, flipFactor, 0f, 0.5f).setOnComplete(() => canFlip_B = true).uniqueId;
	}

	/// <summary>
	/// While a roll is running, FlipComplete restores flipFactor instead of this method.
	/// </summary>
	private void FlipReleased ()
	{
		flipPressed = false;
		if (!isFlipping)
		{
			LeanTween.cancel(flipFactorTweenID);
			flipFactorTweenID = LeanTween.value(gameObject, (float val) =>
			{
				flipFactor = val;
			}, flipFactor, 1f, 0.5f).uniqueId;
		}
	}	
	#endregion

	#region Movement

	private void TriggerFlip (int dir)
	{
		// Negative input rolls +360° about the local forward axis and pushes flipMove negative,
		// and positive input mirrors this. The roll takes 1 s, while the push eases out to
		// GetFlipMoveFactor in 0.5 s and back to 0 in 0.5 s.
		if (dir < 0)
		{
			isFlipping = true;
			LeanTween.rotateAroundLocal(Drone_GO, Vector3.forward, 360f, 1f).setEase(LeanTweenType.easeInOutSine).setOnComplete(FlipComplete);
			LeanTween.value(gameObject, (float val) =>
			{
				flipMove = -val;
			}, flipMove, GetFlipMoveFactor (), 0.5f).setOnComplete(() => LeanTween.value(gameObject, (float val) => flipMove = val, flipMove, 0f, 0.5f));
		}
		else
		{
			isFlipping = true;
			LeanTween.rotateAroundLocal(Drone_GO, Vector3.forward, -360f, 1f).setEase(LeanTweenType.easeInOutSine).setOnComplete(FlipComplete);
			LeanTween.value(gameObject, (float val) =>
			{
				flipMove = val;
			}, flipMove, GetFlipMoveFactor (), 0.5f).setOnComplete(() => LeanTween.value(gameObject, (float val) => flipMove = val, flipMove, 0f, 0.5f));
		}
	}

	/// <summary>
	/// Runs the deferred stop only after isFlipping is cleared, so that stop is applied directly
	/// and not deferred again.
	/// </summary>
	private void FlipComplete ()
	{
		isFlipping = false;
		if (!flipPressed)
		{
			LeanTween.cancel(flipFactorTweenID);
			flipFactorTweenID = LeanTween.value(gameObject, (float val) =>
			{
				flipFactor = val;
			}, flipFactor, 1f, 0.5f).uniqueId;
		}
		if (flipCompleteAction != null)
		{
			flipCompleteAction ();
		}
		flipCompleteAction = null;
		if (flipComplete != null)
		{
			flipComplete ();
		}
	}

	#endregion

	#region Upgrades and Stats

	private void SetAccelerationMaxTime ()
	{
		// Power is passed with the point pairs (25, 4) and (100, 2.5) to set the acceleration ease
		// time.
		accFactorMaxTime = VELTEREL_Utilities.GetLinearlyInterpolatedYForX(droneScript.Power, 25f, 4f, 100f, 2.5f);
	}
	
	private void GetInvertYSettings ()
	{
		// Only a stored 1 means inverted.
		int invertY = PlayerPrefs.GetInt("InvertY", 0);
		if (invertY == 1)
		{
			isInvertYJoystick = true;
		}
		else
		{
			isInvertYJoystick = false;
		}
	}

	private void GetSensitivityAndMap ()
	{
		// The default sensitivity is 1. The accelerometer multiplies it by 1.5 and narrows the
		// clamp to 0.4; the helper then maps it with the point pairs (1, 12) and (2, 15).
		float sensitivityLevel = PlayerPrefs.GetFloat ("ControlSensitivity", 1f);

		if (GameManager.Instance.ControlType == Controls.Accelerometer)
		{
			maxInputAxisVal = 0.4f;
			sensitivityLevel *= maxUpDownFactor;
		}
		else
		{
			maxInputAxisVal = .5f;
		}

		handlingMoveFactor = VELTEREL_Utilities.GetLinearlyInterpolatedYForX (sensitivityLevel, 1f, 12f, 2f, 15f);	    
	}

	private float GetAcceleration ()
	{
		return droneScript.GetAcceleration();
	}
	
	private float GetHandling ()
	{
		return droneScript.Handling;
	}

	#endregion

	#region Utility methods
	
	private Vector3 GetNormalizedInputVectorForAccelerometer (Vector3 inpVec)
	{
		//Input x, y, z in this method is supposed to be between -0.4 and 0.4
		float x = VELTEREL_Utilities.GetLinearlyInterpolatedYForX (inpVec.x, 0f, 0f, maxInputAxisVal, 1f);
		// Each axis goes through the helper with the point pairs (0, 0) and (maxInputAxisVal, 1),
		// then is scaled by 0.6.
		float y = VELTEREL_Utilities.GetLinearlyInterpolatedYForX (inpVec.y, 0f, 0f, maxInputAxisVal, 1f);
		float z = VELTEREL_Utilities.GetLinearlyInterpolatedYForX (inpVec.z, 0f, 0f, maxInputAxisVal, 1f);
		Vector3 val = new Vector3 (x, y, z);

		return val * (1 - maxInputAxisVal);
	}

	private Vector3 GetNormalizedInputVectorForTouchJoystick (Vector3 inpVec)
	{		
		// Scales by 0.5, so full deflection 1 becomes 0.5, exactly the clamp limit.
		return inpVec * (1 - maxInputAxisVal);
	}

	private float GetMovementXbasedOnInput(Vector3 inpVec)
	{
		//Input x, y, z in this method is supposed to be between -0.4 and 0.4
		float val = inpVec.x;
		val = Mathf.Clamp(val, -maxInputAxisVal, maxInputAxisVal);

		// Speed goes through the helper with the point pairs (250, 1) and (500, 0.6), clamped to
		// 0.6–1, so fast drones steer less; it is then multiplied by handling.
		float multByMaxSpeedFactor = VELTEREL_Utilities.GetLinearlyInterpolatedYForX(droneScript.GetSpeed(), 250f, 1f, 500f, 0.6f);
		multByMaxSpeedFactor = Mathf.Clamp (multByMaxSpeedFactor, 0.6f, 1f);
		multByMaxSpeedFactor *= GetHandling();
		return val * multByMaxSpeedFactor * handlingMoveFactor;
	}
	
	private float GetMovementYBasedOnInput(Vector3 inpVec)
	{
		//Input x, y, z in this method is supposed to be between -0.4 and 0.4
		float val = inpVec.z;
		// Vertical steering reads z and has no speed factor.
		val = Mathf.Clamp(val, -maxInputAxisVal, maxInputAxisVal);
		val = val * GetHandling() * handlingMoveFactor;
		return val;
	}

	private float GetAerodynamics ()
	{
		return droneScript.Aerodynamics;
	}

	private float GetFlipMoveFactor()
	{
		// Handling 60 gives 1.75 × 0.4 = 0.7, and handling 100 gives 0.
		return 1.75f * (1 - GetHandling() / 100f);
	}

	private void PauseDrone ()
	{
		// Velocities are saved before going kinematic so ResumeDrone can restore them.
		velBeforePause = rb.velocity;
		angVelBeforePause = rb.angularVelocity;
		rb.isKinematic = true;
	}

	private void ResumeDrone ()
	{
		rb.isKinematic = false;
		rb.velocity = velBeforePause;
		rb.angularVelocity = angVelBeforePause;
	}

	private void StartBrakeDrain ()
	{
		if (brakeFillCR != null)
		{
			StopCoroutine(brakeFillCR);
			brakeFillCR = null;
		}
		// Drain and fill exclude each other: starting one stops the other.
		brakeDrainCR = StartCoroutine(BrakeDrain());
	}

	private void StartBrakeFill ()
	{
		if (brakeDrainCR != null)
		{
			StopCoroutine(brakeDrainCR);
			brakeDrainCR = null;
		}
		brakeFillCR = StartCoroutine(BrakeFill());
	}
	
	private IEnumerator BrakeDrain ()
	{
		// Waits a frame before each step; at zero, the cooldown starts and acceleration is forced
		// back on.
		while (currBrakeChargeVal > 0)
		{
			yield return null;
			currBrakeChargeVal -= Time.deltaTime * brakeDrainFactor;
			currBrakeChargeVal = currBrakeChargeVal < 0 ? 0 : currBrakeChargeVal;
		}
		brakeDrainCR = null;
		StartCoroutine(BrakeChargeCoolDown ());
		StartAccelerate();
	}

	private IEnumerator BrakeFill ()
	{
		while (currBrakeChargeVal < maxBrakeChargeVal)
		{
			yield return null;
			currBrakeChargeVal += Time.deltaTime * brakeFillFactor;
			currBrakeChargeVal = currBrakeChargeVal > maxBrakeChargeVal ? maxBrakeChargeVal : currBrakeChargeVal;
		}
		brakeFillCR = null;
	}

	private IEnumerator BrakeChargeCoolDown ()
	{
		isBrakeChargeCoolDown = true;
		yield return new WaitForSeconds (brakeChargeCoolDownTime);
		isBrakeChargeCoolDown = false;
	}

	private IEnumerator DroneShowcaseHover ()
	{
		var startPos = transform.position;
		// Loops until stopped. Height is start + sin(realtime), swinging ±1 unit about every 6.28
		// s, unaffected by timeScale.
		while (true)
		{
			Drone_GO.transform.position = new Vector3 (transform.position.x, startPos.y + Mathf.Sin(Time.realtimeSinceStartup), transform.position.z);
			yield return null;
		}
	}
	
	private void SetDragForCurrentSpeed ()
	{
		// For example, curSpeed 100 gives (2)² / 100 × 27.5 = 1.1, which is raised to 8; curSpeed
		// 300 gives 36 / 100 × 27.5 = 9.9.
		float drag = Mathf.Pow (curSpeed / minSpeedConst, 2f) / 100f * 27.5f;
		if (drag < 8f)
		{
			drag = 8f;
		}
		// The gap is positive while climbing, which adds drag, and negative while diving. The
		// adjustment is clamped to ±3 and rounded to 2 decimals, and the total has a floor of 6.
		float hMoveFactor = rb.position.y - lerpedPositionVector.y;
		float brake = VELTEREL_Utilities.GetLinearlyInterpolatedYForX (hMoveFactor, -15f, -2.5f, 15f, 2.5f);
		brake = Mathf.Clamp (brake, -3f, 3f);
		brake = (float) Math.Round (brake, 2);
		drag += brake;
		
		if (drag < 6f)
		{
			drag = 6f;
		}
		rb.drag = drag;
	}
	
	private void CalibrateAccelerometer ()
	{
		calibratedAcceleration = Input.acceleration;
		float z = calibratedAcceleration.z;
		// The clamp keeps an extreme holding angle from being stored in full as neutral.
		z = Mathf.Clamp (z, -0.75f, 0.4f);
		calibratedAcceleration = new Vector3 (calibratedAcceleration.x, calibratedAcceleration.y, z);
	}
	
	private Vector3 GetAccelerometer(Vector3 accelerator)
	{
		return accelerator - calibratedAcceleration;
	}

	#endregion
	
	public void ResetToDefaults ()
	{
		// Cancels every tween on both objects, including wind, flip and brake tweens. It leaves
		// the body kinematic with control on and a full shared brake charge, then raises
		// droneStopping.
		LeanTween.cancel (gameObject);
		LeanTween.cancel (Drone_GO);
		HaltDrone ();
		hMove = Vector3.zero;
		isInsideWindZone = false;
		windZoneSpeed = 0f;
		isFlipping = false;
		canFlip_A = false;
		canFlip_B = false;
		flipCompleteAction = null;
		isPaused = false;
		rb.isKinematic = true;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.drag = defaultDrag;
		flipFactor = 1f;
		isManualMoveMode = false;

		canControl = true;
		minSpeedSession = minSpeedConst;
		isAccelerating = false;
		currBrakeChargeVal = maxBrakeChargeVal;
		isBrakeChargeCoolDown = false;
		rotateFactor = RotateFactorMax;
		accelerationFactor = 0;
		if (droneStopping != null)
		{
			droneStopping ();
		}
	}
}
