/*
 * Tests pooled visual effects, touch input, the race-to-finish end and the customization copy
 * constructor. The effect tests take a pooled object, call its Initialize, step the engine and
 * check that it animates, returns itself inactive to the pool and restores its prefab state. The
 * touch test subscribes to UITouchControl's static events and logs each one, while the race-end
 * tests count the static RTM_GameEnded event. The copy test has no engine and only checks that a
 * copied DroneCustomizationData shares no mutable part with its source.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : GameTest
{
	[Fact]
	public void FloatingTextRisesAndFadesThenReturnsToPoolWithPrefabColour()
	{
		FXTextIndication fx = AddToPool<FXTextIndication>("FX_Text", Tags.GameTags.FX);
		TextMesh mesh = fx.gameObject.AddComponent<TextMesh>();
		// Blue stands for the prefab colour, so the test can see that it is restored after the
		// white display colour.
		mesh.color = Color.blue;
		ObjectPool.Instance.GetItemFromPool(Tags.GameTags.FX, "FX_Text");
		fx.Initialize("+10", new Vector3(1f, 2f, 5f), 1f, 40);
		Engine.Run(0.5f);
		// Halfway through, the text shows in white at about half alpha, and y has risen from 2 to
		// between 2.2 and 2.3.
		Assert.Equal(("+10", 40, Color.white), (mesh.text, mesh.fontSize, new Color(mesh.color.r, mesh.color.g, mesh.color.b)));
		Assert.InRange(mesh.color.a, 0.4f, 0.6f);
		Assert.InRange(fx.transform.position.y, 2.2f, 2.3f);
		Assert.True(Engine.RunUntil(() => !fx.gameObject.activeSelf, 0.6f));
		// When back in the pool, the object sits at x 1, y 2.5 and z 0, not at the z of 5 it was
		// given.
		Assert.Equal((1f, 2.5f, 0f), (fx.transform.position.x, fx.transform.position.y, fx.transform.position.z));
		// The prefab's blue is restored and the text is cleared for the next use.
		Assert.Equal((Color.blue, ""), (mesh.color, mesh.text));
	}

	[Fact]
	public void LabelShowsItsContentAnimatesAtItsSpeedThenReturnsToPool()
	{
		UITextWithAnim label = AddToPool<UITextWithAnim>("UI_Label");
		UIComponentEnterAnimator anim = label.gameObject.AddComponent<UIComponentEnterAnimator>();
		label.TextField = NewText();
		label.IconOptional = new GameObject("Icon").AddComponent<Image>();
		ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_Label");
		label.Initialize("x2", UIComponentEnterAnimator.AnimSpeed.Fast, 50, true, "gold");
		// The last argument becomes the icon's sprite name, checked through the null-conditional
		// in case no sprite is set.
		Assert.Equal(("x2", 50, "gold"), (label.TextField.text, label.TextField.fontSize, label.IconOptional.sprite?.name));
		Engine.Run(0.1f);
		// At 0.1 s the fast enter animation is between a scale of 0.2 and 0.6.
		Assert.InRange(label.transform.localScale.x, 0.2f, 0.6f);
		Assert.True(Engine.RunUntil(() => !label.gameObject.activeSelf, 0.2f));
		// After returning itself to the pool the label's scale is back at 1, and the animator's
		// auto-return flag is off.
		Assert.Equal(1f, label.transform.localScale.x);
		Assert.False(anim.isAutoReturnToPoolAfterAnim);
	}

	[Fact]
	public void TouchSurfaceTurnsPointerEventsIntoSwipesAndClicks()
	{
		UITouchControl touch = new GameObject("Touch").AddComponent<UITouchControl>();
		var log = new List<string>();
		Action start = () => log.Add("start"), end = () => log.Add("end");
		// Logs the current position, press position and delta on x.
		UITouchControl.UISwipe swipe = (p, s, d) => log.Add($"swipe {p.x} {s.x} {d.x}");
		Action<Vector2> click = p => log.Add($"click {p.x}");
		UITouchControl.swipeStart += start;
		UITouchControl.swipeEnd += end;
		UITouchControl.uiSwipe += swipe;
		UITouchControl.onClick += click;
		touch.OnPointerDown(new PointerEventData { position = new Vector2(10f, 0f), pressPosition = new Vector2(10f, 0f) });
		Engine.Step();
		touch.OnBeginDrag(new PointerEventData { position = new Vector2(15f, 0f), pressPosition = new Vector2(10f, 0f) });
		Engine.Step();
		touch.OnDrag(new PointerEventData { position = new Vector2(30f, 0f), pressPosition = new Vector2(10f, 0f), delta = new Vector2(15f, 0f) });
		touch.OnPointerUp(new PointerEventData { position = new Vector2(30f, 0f) });
		Engine.Step();
		touch.OnPointerDown(new PointerEventData { position = new Vector2(5f, 0f) });
		touch.OnPointerUp(new PointerEventData { position = new Vector2(5f, 0f) });
		// A second press and release without a drag, then a click.
		touch.OnPointerClick(new PointerEventData { position = new Vector2(5f, 0f) });
		// Unsubscribed before the assert, so a failing assert cannot leave handlers on the static
		// events.
		UITouchControl.swipeStart -= start;
		UITouchControl.swipeEnd -= end;
		UITouchControl.uiSwipe -= swipe;
		UITouchControl.onClick -= click;
		// The drag logs one start and one swipe; each release logs an end, the second with no
		// start or swipe, and only OnPointerClick logs a click.
		Assert.Equal(new[] { "start", "swipe 30 10 15", "end", "end", "click 5" }, log);
	}
}

public class RaceEndTests : GameTest, IDisposable
{
	int ended;
	readonly UIWaitForP2FinishRTM wait;
	readonly ScoringSystem scoring;

	public RaceEndTests()
	{
		wait = AddToPool<UIWaitForP2FinishRTM>("UI_WaitForP2FinishRTM");
		wait.TimerText = NewText();
		scoring = new GameObject("ScoringSystem").AddComponent<ScoringSystem>();
		// A one-second wait for the other player keeps the countdown short.
		scoring.waitForP2Time = 1f;
		// The counter only moves through this static event, which Dispose unsubscribes.
		ScoringSystem.RTM_GameEnded += OnGameEnded;
	}

	public void Dispose()
	{
		ScoringSystem.RTM_GameEnded -= OnGameEnded;
	}

	void OnGameEnded()
	{
		ended++;
	}

	[Fact]
	public void LocalFinishCountsDownThenEndsTheGameOnce()
	{
		scoring.LocalPlayerFinishedRTM();
		Engine.Run(0.5f);
		// Half a second into the one-second wait, the timer shows 0.5 and the game has not ended.
		Assert.Equal(("0.5", 0), (wait.TimerText.text, ended));
		Assert.True(Engine.RunUntil(() => !wait.gameObject.activeSelf, 0.6f));
		Engine.Run(1f);
		// A further second after the wait closed, the timer stays at 0.0 and the game has ended
		// only once.
		Assert.Equal(("0.0", 1), (wait.TimerText.text, ended));
	}

	[Fact]
	public void OtherPlayersFinishClosesTheWaitEarlyWithoutCallback()
	{
		scoring.LocalPlayerFinishedRTM();
		Engine.Run(0.3f);
		scoring.OtherPlayerFinishedRTM();
		// The other player's finish closes the wait at once and ends the game once.
		Assert.Equal((false, 1), (wait.gameObject.activeSelf, ended));
		Engine.Run(1.5f);
		// The rest of the countdown adds no second end.
		Assert.Equal(1, ended);
	}
}

public class CustomizationCopyTests
{
	[Fact]
	public void ChangingACopyLeavesItsSourceAlike()
	{
		var source = new DroneCustomizationData { droneID = "orca", paintData = new DronePaintData(), activeLightType = DroneLightsData.LightType.Strobes,
			lightsData = new Dictionary<DroneLightsData.LightType, DroneLightsData>(), namePlateData = new DroneNamePlateData { plateText = "ACE" } };
		foreach (DroneLightsData.LightType t in Enum.GetValues(typeof(DroneLightsData.LightType)))
		{
			source.lightsData[t] = new DroneLightsData { lightType = t };
		}
		// The copy constructor is given a source with every nested object set.
		var copy = new DroneCustomizationData(source);
		// The count of 3 matches the loop above, which fills one entry for each LightType value.
		Assert.Equal(("orca", DroneLightsData.LightType.Strobes, "ACE", 3), (copy.droneID, copy.activeLightType, copy.namePlateData.plateText, copy.lightsData.Count));
		copy.paintData.primaryColor = Color.red;
		copy.lightsData[DroneLightsData.LightType.Strobes].lightColor = Color.green;
		copy.namePlateData.plateText = "BOB";
		// Changing the copy's paint, light and name plate leaves the source's white colours and
		// plate text unchanged.
		Assert.Equal((Color.white, Color.white, "ACE"), (source.paintData.primaryColor, source.lightsData[DroneLightsData.LightType.Strobes].lightColor, source.namePlateData.plateText));
	}
}
