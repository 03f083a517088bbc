public static class VELTEREL_Utilities
{
	/// <summary>
	/// The y at x on the line through (x1, y1) and (x2, y2); x outside that range is not clamped.
	/// </summary>
	public static float GetLinearlyInterpolatedYForX(float x, float x1, float y1, float x2, float y2)
	{
		return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
	}
}
