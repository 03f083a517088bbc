/*
 * Drives the drone through the game's own loop, so each test starts after the race countdown with
 * the drone under control. The constructor builds the drone, its controller model and the HUD
 * while they are inactive, records every spawn event, then runs 3.1 seconds of game time. Tests
 * feed input through the HUD's button handlers and check the rigidbody, the shared static brake
 * charge, the pause path and the crash and respawn cycle.
 */
using UnityEngine;
using Xunit;

public class DroneTests : GameTest, IDisposable
{
	readonly Drone drone;
	readonly Rigidbody rb;
	readonly UIMainGame hud;
	readonly List<bool> spawns = new List<bool>();

	public DroneTests()
	{
		// Both values are static, so they would carry over from an earlier test unless set here
		// before the drone starts.
		CurrentGame.currentLevelData = new LevelData { _gameType = GameType.Race };
		DroneController.currBrakeChargeVal = DroneController.maxBrakeChargeVal;
		GameObject crashed = AddToPool<UIShowCrashedRespawn>("UI_ShowCrashedRespawn").gameObject;
		GameObject go = new GameObject("Drone");
		// Unity runs Awake when a component is added to an active object, so the drone and HUD
		// stay inactive until droneID, Drone_GO and CountdownText are set.
		go.SetActive(false);
		rb = go.AddComponent<Rigidbody>();
		drone = go.AddComponent<Drone>();
		drone.droneID = "scout";
		go.transform.position = new Vector3(0f, 50f, 0f);
		GameObject model = new GameObject("Model");
		model.transform.SetParent(go.transform);
		model.AddComponent<DroneController>().Drone_GO = go;
		GameObject hudGO = new GameObject("UIMainGame");
		hudGO.SetActive(false);
		hud = hudGO.AddComponent<UIMainGame>();
		hud.CountdownText = NewText();
		// Subscribed before activation so that the first spawn, which is not a respawn, is
		// recorded.
		Drone.droneSpawned += OnDroneSpawned;
		go.SetActive(true);
		hudGO.SetActive(true);
		// The start countdown hands control over, and the drone speeds up at once.
		Engine.Run(3.1f);
	}

	public void Dispose()
	{
		// The event is static and holds this instance, so without this a later test's drone would
		// keep writing into this test's list.
		Drone.droneSpawned -= OnDroneSpawned;
	}

	void OnDroneSpawned(Drone d, Drone.DroneMode mode, bool isRespawn)
	{
		spawns.Add(isRespawn);
	}

	void Press(UIMainGame.ButtonType type)
	{
		hud.ButtonDown((int)type);
	}

	[Fact]
	public void HeldAccelerateRaisesForwardSpeed()
	{
		// Exactly one non-respawn spawn and the drone registered as the local player, both reached
		// during the constructor's countdown.
		Assert.Equal(new[] { false }, spawns);
		Assert.Same(drone, GameManager.Instance.LocalPlayerDroneScript);
		float before = rb.velocity.z;
		Engine.Run(2f);
		Assert.True(rb.velocity.z > before + 20f, before + " -> " + rb.velocity.z);
	}

	[Fact]
	public void BrakeDrainsChargeThatRefillsWhileAcceleratingAndCoolsDownWhenEmpty()
	{
		Press(UIMainGame.ButtonType.Brake);
		Engine.Run(1f);
		// Starting from a full charge, one second of braking leaves the charge between 79 and 81.
		Assert.InRange(DroneController.currBrakeChargeVal, 79f, 81f);
		hud.ButtonUp((int)UIMainGame.ButtonType.Brake);
		Engine.Run(2f);
		// Two seconds of accelerating refills it from about 80 to about 85.
		Assert.InRange(DroneController.currBrakeChargeVal, 84f, 86f);

		Press(UIMainGame.ButtonType.Brake);
		Assert.True(Engine.RunUntil(() => DroneController.currBrakeChargeVal == 0f, 5f));
		Assert.True(DroneController.isBrakeChargeCoolDown);
		// Empty: acceleration resumes and braking is ignored until the cooldown ends.
		Press(UIMainGame.ButtonType.Brake);
		Engine.Run(0.4f);
		// After 0.4 s the cooldown is still on but the charge is already refilling, and by 0.6 s
		// it has ended.
		Assert.True(DroneController.currBrakeChargeVal > 0f);
		Engine.Run(0.2f);
		Assert.False(DroneController.isBrakeChargeCoolDown);
	}

	[Fact]
	public void PauseKeepsAndResumeRestoresVelocityInARace()
	{
		Engine.Run(1f);
		Vector3 velocity = rb.velocity, position = rb.position;
		GameManager.Instance.PauseGameWithoutMenu();
		Engine.Run(1f);
		Assert.True(rb.isKinematic);
		Assert.Equal(position, rb.position);
		GameManager.Instance.ResumeGame();
		Assert.False(rb.isKinematic);
		Assert.Equal(velocity, rb.velocity);
	}

	[Fact]
	public void PauseDoesNotFreezeARaceToFinish()
	{
		CurrentGame.currentLevelData._gameType = GameType.RTMRaceToFinish;
		GameManager.Instance.PauseGameWithoutMenu();
		Vector3 position = rb.position;
		Engine.Run(0.5f);
		Assert.False(rb.isKinematic);
		Assert.NotEqual(position, rb.position);
	}

	[Fact]
	public void CrashShowsNoticeForASecondThenRespawnsWithControl()
	{
		Engine.Run(1f);
		drone.gameObject.SendMessage("OnCollisionEnter", new Collision());
		// GetChild(0) relies on the crash notice being the pool's first child, as the constructor
		// pooled it first.
		GameObject notice = ObjectPool.Instance.transform.GetChild(0).gameObject;
		Assert.True(notice.activeSelf);
		Assert.True(drone.isRespawning);
		Engine.Run(1.02f);
		Assert.False(notice.activeSelf);
		Assert.False(drone.isRespawning);
		// The spawn log gains a respawn after the first spawn, and the drone is back at the start
		// height of 50 set in the constructor.
		Assert.Equal(new[] { false, true }, spawns);
		Assert.Equal(50f, rb.position.y, 0.5f);
		float z = rb.position.z;
		Engine.Run(1f);
		// More than 40 units of forward travel in one second shows control returned, not just a
		// reset position.
		Assert.True(rb.position.z > z + 40f);
	}

	[Fact]
	public void BrakePressedAndReleasedDuringAFlipLeavesTheDroneAccelerating()
	{
		// A sideways tilt on x is set before the flip.
		Input.acceleration = new Vector3(0.4f, 0f, 0f);
		Press(UIMainGame.ButtonType.Flip);
		// The flip factor fades for 0.5s, then the one-second flip starts.
		Engine.Run(0.6f);
		Press(UIMainGame.ButtonType.Brake);
		hud.ButtonUp((int)UIMainGame.ButtonType.Brake);
		hud.ButtonUp((int)UIMainGame.ButtonType.Flip);
		Engine.Run(1.5f);
		// The brake was pressed and released inside the flip, and the charge stayed at its
		// maximum.
		Assert.Equal(DroneController.maxBrakeChargeVal, DroneController.currBrakeChargeVal);
	}

	[Fact]
	public void WindOfAZoneEnteredJustAfterLeavingAnotherPushesTheDrone()
	{
		Collider body = drone.gameObject.AddComponent<Collider>();
		WindSource first = new GameObject("Wind").AddComponent<WindSource>();
		WindSource second = new GameObject("Wind").AddComponent<WindSource>();
		second.speed = WindSource.WindSpeed.High;
		second.direction = WindSource.WindDirection.Right;
		first.gameObject.SendMessage("OnTriggerEnter", body);
		Engine.Run(0.3f);
		first.gameObject.SendMessage("OnTriggerExit", body);
		// The 0.1 s gap puts the second entry just after leaving the first zone.
		Engine.Run(0.1f);
		second.gameObject.SendMessage("OnTriggerEnter", body);
		Engine.Run(1f);
		float x = rb.position.x;
		Engine.Run(0.5f);
		// The second zone blows right at high speed, so x must rise by more than 1 within half a
		// second.
		Assert.True(rb.position.x > x + 1f, x + " -> " + rb.position.x);
	}
}
