// Stand-in for the Unity engine (UnityEngine): Debug (the log goes to standard output, one line per call) and Random.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Error: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run repeats the same numbers, whereas Unity seeds its generator
		/// differently on each launch.
		/// </summary>
		static System.Random s_Random = new System.Random(0);

		public static void InitState(int seed) { s_Random = new System.Random(seed); }

		// max exclusive
		public static int Range(int min, int max) { return min >= max ? min : s_Random.Next(min, max); }

		// max inclusive
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }
	}
}
