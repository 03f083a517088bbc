/// <summary>
/// Display texts; SAVE_PERCENT takes the percentage as its {0} format argument.
/// </summary>
public static class VELTEREL_DR_Strings
{
	public const string SAVE_PERCENT = "SAVE {0}%";
	public const string LAST_CHANCE_TO_BUY = "LAST CHANCE TO BUY";
	public const string ARE_YOU_SURE = "ARE YOU SURE?";
}
