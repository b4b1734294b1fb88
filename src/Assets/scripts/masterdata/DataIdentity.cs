/*
 * Abstract serializable base with the string fields id, name and nameEn.
 */
using System;

[Serializable]
public abstract class DataIdentity
{
	public string id;
	public string name;
	public string nameEn;
}
