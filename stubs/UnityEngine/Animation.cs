// Stand-in for the Unity engine (UnityEngine): the legacy Animation component. Clips are blank: a clip that is
// played is playing until the end of the current frame, then it has ended.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public sealed class AnimationClip : Object
	{
		/// <summary>
		/// Always 0 in this stub, whereas Unity gives the clip's length in seconds.
		/// </summary>
		public float length { get { return 0f; } }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		internal Animation m_Owner;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			m_Owner = owner;
			this.name = name;
			this.clip = clip;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return 0f; } }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		// Enabling a state plays it, like Unity.
		public bool enabled
		{
			get { return m_Owner.IsPlaying(name); }
			set
			{
				if (value) m_Owner.Play(name);
				else m_Owner.m_Playing.Remove(name);
			}
		}

		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
	}

	public sealed class Animation : Behaviour
	{
		static readonly List<Animation> s_Playing = new List<Animation>();

		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		internal HashSet<string> m_Playing = new HashSet<string>();

		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; set; }

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> states = m_States;
			m_States = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in states.Values)
			{
				AnimationState copy = this[s.name];
				copy.speed = s.speed;
				copy.layer = s.layer;
				copy.wrapMode = s.wrapMode;
				copy.blendMode = s.blendMode;
			}
			m_Playing = new HashSet<string>();
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// An unknown name gets a new empty state here, whereas Unity's indexer returns
				// null for a name that has no state.
				if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState(this, name, null);
				return s;
			}
		}

		public bool isPlaying { get { return m_Playing.Count > 0; } }

		public bool IsPlaying(string name) { return m_Playing.Contains(name); }

		public bool Play() { return Play(clip != null ? clip.name : ""); }

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			s.time = 0f;
			m_Playing.Add(animation);
			if (!s_Playing.Contains(this)) s_Playing.Add(this);
			return true;
		}

		/// <summary>
		/// Starts the animation at once with no blending, unlike Unity, which fades over 0.3
		/// seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public void Stop() { m_Playing.Clear(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States[newName] = new AnimationState(this, newName, clip);
		}

		// The blank clips have run to their end.
		internal static void EndOfFrame()
		{
			foreach (Animation a in s_Playing) a.m_Playing.Clear();
			s_Playing.Clear();
		}

		internal static void Reset() { s_Playing.Clear(); }
	}
}
