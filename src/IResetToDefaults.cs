/// <summary>
/// Called by the object pool when an object goes back to it.
/// </summary>
public interface IResetToDefaults
{
	void ResetToDefaults();
}
