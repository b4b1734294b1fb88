/*
 * Loops a sprite sheet of _uvTieX by _uvTieY cells on the main texture, picking the cell from time
 * since level load and _fps.
 */
using UnityEngine;

public class UVAnimationLoop : MonoBehaviour
{
	public int _uvTieX = 4;
	public int _uvTieY = 4;
	public int _fps = 20;
	private Vector2 _size;
	private Renderer _myRenderer;
	private int _lastIndex = -1;
	
	void Start()
	{
		_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
		_myRenderer = GetComponent<Renderer>();
		if (_myRenderer == null)
		{
			enabled = false;
		}
	}
	
	void Update()
	{
		// At 20 fps on a 4x4 sheet, 1.3 s gives 26 % 16 = 10, so u = 2, v = 2 and the offset is
		// (0.5, 0.25). Rows count down from the top.
		int index = (int)(Time.timeSinceLevelLoad * _fps) % (_uvTieX * _uvTieY);
		if (index != _lastIndex)
		{
			int u = index % _uvTieX;
			int v = index / _uvTieX;
			Vector2 offset = new Vector2(u * _size.x, 1.0f -_size.y - v * _size.y);
			_myRenderer.material.SetTextureOffset("_MainTex", offset);
			_myRenderer.material.SetTextureScale("_MainTex", _size);
			
			_lastIndex = index;
		}
	}
}
