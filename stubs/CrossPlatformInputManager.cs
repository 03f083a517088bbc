// Stand-in for the Standard Assets' CrossPlatformInputManager: virtual axes that the host sets.
namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string name)
		{
			return axes.TryGetValue(name, out float value) ? value : 0f;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}
	}
}
