// Stand-in for the engine's art, sound and animation components (SpriteRenderer, Terrain, AudioSource, Animation): they render and play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Set by the scene: the size the art would have.
		public Bounds bounds { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class TerrainData : Object
	{
		public Vector3 size { get; set; }
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData { get; set; } = new TerrainData();
	}

	// Playing from Play until Stop.
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	[Serializable]
	public class AnimationState
	{
		public float speed = 1f;
	}

	// Playing from Play until Stop while the wrap mode repeats (Loop, PingPong, ClampForever).
	// With Default or Once it plays one clip of clipLength seconds (of Time.time); switching to
	// them while playing lets the current cycle finish, then it stops.
	public class Animation : Behaviour
	{
		// Stand-in only: how long one cycle of the clip lasts.
		public float clipLength = 1f;

		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private WrapMode wrapModeValue = WrapMode.Default;
		private bool playing;
		private float startTime;
		private float endTime;

		public bool isPlaying
		{
			get { return playing && (Repeats(wrapModeValue) || Time.time < endTime); }
		}

		public WrapMode wrapMode
		{
			get { return wrapModeValue; }
			set
			{
				if (isPlaying && Repeats(wrapModeValue) && !Repeats(value))
				{
					float cycles = Math.Max(1f, (float)Math.Ceiling((Time.time - startTime) / clipLength));
					endTime = startTime + cycles * clipLength;
				}
				wrapModeValue = value;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					states[name] = state;
				}
				return state;
			}
		}

		public bool Play()
		{
			playing = true;
			startTime = Time.time;
			endTime = startTime + clipLength;
			return true;
		}

		public void Stop()
		{
			playing = false;
		}

		private static bool Repeats(WrapMode mode)
		{
			return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever;
		}
	}
}
