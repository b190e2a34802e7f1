// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, WrapMode and PlayMode: nothing
// animates. The animation keeps a state per clip name (made on first use); a state's time, speed,
// weight, layer... are stored values, and no state is ever playing. Play and friends answer true.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public void AddMixingTransform(Transform mix) { }
		internal AnimationState Copy(Animation a) { AnimationState c = (AnimationState)MemberwiseClone(); c.owner = a; return c; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		// a copied Animation (Instantiate copies fields) gets states of its own
		List<AnimationState> States
		{
			get
			{
				if (states.Count > 0 && states[0].owner != this)
					states = states.ConvertAll(x => x.Copy(this));
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = States.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState { owner = this, name = name };
					states.Add(s);
				}
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		public AnimationClip GetClip(string name) { AnimationState s = States.Find(x => x.name == name); return s != null ? s.clip : null; }

		public bool isPlaying { get { return false; } }

		public bool Play() { return true; }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer) { return true; }
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { }
		public void Stop() { }
		public void Stop(string name) { }
		public void SyncLayer(int layer) { }

		public IEnumerator GetEnumerator() { return States.GetEnumerator(); }
	}
}
