using System.Collections.Generic;

/// <summary>
/// Looks values up by their ID; values with the invalid ID are left out.
/// </summary>
public class EL_IDMap<TKey, TValue> where TValue : EL_IDMapValue<TKey>
{
	private Dictionary<TKey, TValue> mMap = new Dictionary<TKey, TValue>();

	public EL_IDMap(TValue[] iValues, TKey iInvalidKey)
	{
		if (iValues == null) {
			return;
		}

		foreach (TValue lValue in iValues) {
			TKey lKey = lValue.GetID();
			if (lKey == null || lKey.Equals(iInvalidKey) || mMap.ContainsKey(lKey)) {
				continue;
			}
			mMap.Add(lKey, lValue);
		}
	}

	public bool ContainsKey(TKey iKey)
	{
		return iKey != null && mMap.ContainsKey(iKey);
	}

	public TValue this[TKey iKey]
	{
		get { return mMap[iKey]; }
	}
}
