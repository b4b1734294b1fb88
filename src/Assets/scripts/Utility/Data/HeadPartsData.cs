/*
 * Head part record with one model id; construction sets its prefix and HEAD parts type.
 */
using System;

[Serializable]
public class HeadPartsData : AbstractPartsData
{
	public string headmodel_id;
	public HeadPartsData()
	{
		prefix		= "HeadParts";
		partsType	= (int)PartsMenuManager.PartsType.HEAD;
	}
}
