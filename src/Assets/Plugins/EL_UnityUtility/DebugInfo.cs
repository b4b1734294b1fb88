/*
 * Shows a frame rate such as 60fps on a sprite label; Start caches the GameSystem singleton, and
 * the other methods are empty.
 */
using UnityEngine;

public class DebugInfo : MonoBehaviour {
	public	SpriteText	Fps;
	private int			messageCnt;
	private GameSystem gs;
	private int frameRate;

	// Use this for initialization
	void Start () {
		gs = EL_Singleton<GameSystem>.GetInstance();
	}

	public void init()
	{
	}
	
	public void DoUpdate()
	{
	}

	public void SetMessage(string str)
	{
	}
	public void SetFps(int fps)
	{
		Fps.Text = fps+"fps";
	}
}
