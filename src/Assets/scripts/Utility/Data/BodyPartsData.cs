/*
 * Body part record with two body model ids; construction sets its prefix and BODY parts type.
 */
using System;

[Serializable]
public class BodyPartsData : AbstractPartsData
{
	public string bodymodel_id;
	public string bodydownmodel_id;
	
	public BodyPartsData()
	{
		prefix		= "BodyParts";
		partsType	= (int)PartsMenuManager.PartsType.BODY;
	}
}
