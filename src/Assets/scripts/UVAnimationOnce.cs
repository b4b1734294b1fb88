/*
 * Plays a sprite sheet once, one cell at a time, then deactivates the parent object. OnEnable
 * restarts from the first cell, so reactivating the object replays it.
 */
using UnityEngine;

public class UVAnimationOnce : MonoBehaviour
{
	public int _uvTieX = 4;
	public int _uvTieY = 4;
	public int _fps = 20;
	private Vector2 _size;
	private Renderer _myRenderer;
	private int _lastIndex = -1;
	private int index;
	private float time;

	void Start()
	{
		_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
		_myRenderer = GetComponent<Renderer>();
		if (_myRenderer == null)
		{
			enabled = false;
		}
	}
	
	void OnEnable()
	{
		index = 0;
		time = Time.deltaTime;
	}

	void Update()
	{
		if (index < (_uvTieX * _uvTieY)) {
			int u = index % _uvTieX;
			int v = index / _uvTieX;

			Vector2 offset = new Vector2(u * _size.x, 1.0f -_size.y - v * _size.y);
			_myRenderer.material.SetTextureOffset("_MainTex", offset);
			_myRenderer.material.SetTextureScale("_MainTex", _size);

			time += Time.deltaTime;
			
			// At most one cell advances per Update and leftover time is dropped, so low frame
			// rates slow the animation.
			if (time > 1.0f/_fps) {
				index++;
				time = 0.0f;
			}
		} else {
			transform.parent.gameObject.SetActive(false);
		}
	}
}
