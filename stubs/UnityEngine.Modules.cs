// Stand-in for the Unity engine's modules that the game uses: UI widgets (UnityEngine.UI), the audio
// mixer (UnityEngine.Audio), pointer events (UnityEngine.EventSystems), the analytics service
// (UnityEngine.Analytics, which only records each event) and scene loading
// (UnityEngine.SceneManagement, which only records the scene and tells its listeners).
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text;
		public int fontSize;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// Unlike Unity's Slider, setting this neither clamps to minValue..maxValue nor raises
		/// onValueChanged.
		/// </summary>
		public float value;
		public float minValue;
		public float maxValue = 1f;
		public RectTransform fillRect;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		/// <summary>
		/// Any name gives true here; Unity returns false for a parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return parameters.TryGetValue(name, out value);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		/// <summary>The events sent, in order: the stand-in sends nothing anywhere.</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sentEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			sentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>
		/// Listeners hear at once, inside the call; Unity loads the scene in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (sceneLoaded != null) sceneLoaded(new Scene { name = sceneName }, mode);
		}
	}
}
