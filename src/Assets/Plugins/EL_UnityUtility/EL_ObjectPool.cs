using UnityEngine;

/// <summary>
/// A singleton that generates objects from prefabs.
/// </summary>
public class EL_ObjectPool<T> : EL_Singleton<T> where T : EL_ObjectPool<T>
{
	public static GameObject Generate(GameObject iPrefab, Vector3 iPosition, Quaternion iRotation)
	{
		GameObject lObject = (GameObject)Instantiate(iPrefab);
		lObject.transform.position = iPosition;
		lObject.transform.rotation = iRotation;
		return lObject;
	}
}
