/// <summary>
/// Part kinds numbered 0 to 4 in declaration order; AbstractPartsData's kind constants take these
/// numbers.
/// </summary>
public class PartsMenuManager
{
	public enum PartsType
	{
		HEAD,
		BODY,
		ARM,
		LEG,
		WEAPON,
	}
}
