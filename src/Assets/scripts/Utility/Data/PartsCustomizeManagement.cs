/// <summary>
/// Exposes the "obtained, not seen yet" collect status value (1) under another name.
/// </summary>
public class PartsCustomizeManagement
{
	public const int OBTAINED_NEW = AbstractPartsData.COLLECT_STATUS_NEW;
}
