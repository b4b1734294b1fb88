// Stand-in for the Unity engine (UnityEngine): Time, the simulated game time (1/30 s per frame).
namespace UnityEngine
{
	public static class Time
	{
		const float Frame = 1f / 30f;

		public static float time { get { return (float)Engine.TimeNow; } }
		public static float timeSinceLevelLoad { get { return (float)Engine.TimeNow; } }
		public static float deltaTime { get { return Frame * timeScale; } }
		public static float timeScale { get; set; } = 1f;
	}
}
