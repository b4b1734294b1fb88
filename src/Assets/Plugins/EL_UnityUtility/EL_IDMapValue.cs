/// <summary>
/// A value kept in an EL_IDMap under its ID.
/// </summary>
public interface EL_IDMapValue<TKey>
{
	TKey GetID();
}
