// Stand-in for the Unity engine (UnityEngine): an Animator that keeps its parameters, state and controllers, and override controllers holding clip pairs.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AnimationClip : Object { }

	public class AnimationClipPair
	{
		public AnimationClip originalClip;
		public AnimationClip overrideClip;
	}

	public class RuntimeAnimatorController : Object
	{
		readonly AnimationClip[] clips;

		public RuntimeAnimatorController(params AnimationClip[] clips) { this.clips = clips ?? new AnimationClip[0]; }

		public virtual AnimationClip[] animationClips { get { return (AnimationClip[])clips.Clone(); } }
	}

	// Wrapping another override controller overrides its effective clips, as Unity does.
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		RuntimeAnimatorController baseController;
		AnimationClip[] originals = new AnimationClip[0];
		AnimationClip[] overrides = new AnimationClip[0];

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return baseController; }
			set
			{
				baseController = value;
				originals = value == null ? new AnimationClip[0] : value.animationClips.Where(c => c != null).Distinct().ToArray();
				overrides = new AnimationClip[originals.Length];
			}
		}

		public override AnimationClip[] animationClips
		{
			get { return originals.Select((c, i) => overrides[i] ?? c).ToArray(); }
		}

		public AnimationClipPair[] clips
		{
			get { return originals.Select((c, i) => new AnimationClipPair { originalClip = c, overrideClip = overrides[i] }).ToArray(); }
			set
			{
				foreach (AnimationClipPair p in value)
				{
					int i = System.Array.IndexOf(originals, p.originalClip);
					if (i >= 0) overrides[i] = p.overrideClip;
				}
			}
		}

		public AnimationClip this[string name]
		{
			get { int i = Find(name); return i < 0 ? null : overrides[i] ?? originals[i]; }
			set { int i = Find(name); if (i >= 0) overrides[i] = value; }
		}

		int Find(string name) { return System.Array.FindIndex(originals, c => c.name == name); }
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state) { this.state = state; }

		public bool IsName(string name) { return state != null && state == name; }
	}

	public class Animator : Behaviour
	{
		static readonly ConditionalWeakTable<Animator, Dictionary<string, object>> table = new ConditionalWeakTable<Animator, Dictionary<string, object>>();

		// Kept outside the fields, so a copy made by Instantiate starts with fresh parameters, as in Unity.
		Dictionary<string, object> Values { get { return table.GetOrCreateValue(this); } }

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		// The state playing: the host sets the start state; a bool "go_<state>" set true moves to <state>.
		public string CurrentState { get; set; }

		public void SetBool(string name, bool value)
		{
			Values[name] = value;
			if (value && name.StartsWith("go_")) CurrentState = name.Substring(3);
		}

		public void SetFloat(string name, float value) { Values[name] = value; }
		public void SetTrigger(string name) { Values[name] = true; }
		public void ResetTrigger(string name) { Values[name] = false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(CurrentState); }
	}
}
