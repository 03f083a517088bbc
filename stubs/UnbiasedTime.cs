// Stand-in for the UnbiasedTime plug-in: the current UTC time, read from this machine's clock.
public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();

	public DateTime UtcNow()
	{
		return DateTime.UtcNow;
	}
}
