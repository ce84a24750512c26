// Stand-in for the Unity engine: resources, sound, animation, camera, canvas and materials,
// following game time and printing what a player would see or hear change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		// Reads the Resources folder beside the program; path names the file without its extension.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".wav"))
				return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file + ".wav")) };
			foreach (string extension in new[] { ".json", ".txt" })
				if (File.Exists(file + extension))
					return new TextAsset { name = name, text = File.ReadAllText(file + extension) };
			return null;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		private static float WavLength(byte[] wav)
		{
			int byteRate = 0;
			for (int chunk = 12; chunk + 8 <= wav.Length; chunk += 8 + BitConverter.ToInt32(wav, chunk + 4))
			{
				string id = Encoding.ASCII.GetString(wav, chunk, 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(wav, chunk + 16);
				else if (id == "data")
					return (float)BitConverter.ToInt32(wav, chunk + 4) / byteRate;
			}
			return 0;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		private bool playing, paused;
		private float sourceVolume = 1;

		public AudioClip clip { get; set; }
		public float time { get; set; }
		public bool isPlaying => playing && !paused;

		public float volume
		{
			get => sourceVolume;
			set
			{
				if (sourceVolume != value)
					Engine.Log("sound volume " + Engine.Number(value));
				sourceVolume = value;
			}
		}

		public void Play()
		{
			playing = true;
			paused = false;
			time = 0;
			Engine.Log("sound play \"" + clip?.name + "\"");
		}

		public void Stop()
		{
			if (playing)
				Engine.Log("sound stop \"" + clip?.name + "\"");
			playing = paused = false;
			time = 0;
		}

		public void Pause()
		{
			if (isPlaying)
				Engine.Log("sound pause \"" + clip.name + "\"");
			paused = playing;
		}

		public void UnPause()
		{
			if (playing && paused)
				Engine.Log("sound resume \"" + clip.name + "\"");
			paused = false;
		}

		internal void Advance(float deltaTime)
		{
			if (!isPlaying)
				return;
			time += deltaTime;
			if (time >= clip.length - 1e-4f)
			{
				playing = false;
				time = 0;
				Engine.Log("sound end \"" + clip.name + "\"");
			}
		}

		internal override string Describe() =>
			"sound " + (isPlaying ? "playing" : paused ? "paused" : "stopped") + " \"" + clip?.name + "\" at " + Engine.Number(time) + " volume " + Engine.Number(volume);
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	// Each trigger enters the state of the same name; a state lasts a placeholder clip length.
	public class Animator : Behaviour
	{
		private const float DefaultLength = 3;
		private readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
		private readonly Dictionary<string, string> events = new Dictionary<string, string>();
		private string state = "";
		private float stateTime, animatorSpeed = 1;
		private bool ended;

		public float speed
		{
			get => animatorSpeed;
			set
			{
				if (animatorSpeed != value)
					Engine.Log(gameObject.name + " speed " + Engine.Number(value));
				animatorSpeed = value;
			}
		}

		private float Length => lengths.TryGetValue(state, out float length) ? length : DefaultLength;

		// As in the engine, an animator whose object is inactive drops the trigger.
		public void SetTrigger(string name)
		{
			if (!isActiveAndEnabled)
				return;
			state = name;
			stateTime = 0;
			ended = false;
			Engine.Log(gameObject.name + " trigger " + name);
		}

		/// <summary>
		/// Only printed in this stub: the value is not kept and no state follows from it, unlike
		/// Unity, which stores the parameter for its transitions.
		/// </summary>
		public void SetBool(string name, bool value) => Engine.Log(gameObject.name + " " + name + " " + value);

		/// <summary>
		/// The layer index is ignored here; Unity reports the state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = stateTime / Length };

		// The scene's part: a state's clip length, and the method that an event at its end calls.
		public void SetClipLength(string stateName, float seconds) => lengths[stateName] = seconds;

		public void AddEndEvent(string stateName, string methodName) => events[stateName] = methodName;

		internal void Advance(float deltaTime)
		{
			if (!isActiveAndEnabled)
				return;
			stateTime += deltaTime * animatorSpeed;
			if (!ended && stateTime >= Length - 1e-4f)
			{
				ended = true;
				if (events.TryGetValue(state, out string method))
					foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
						Engine.Send(behaviour, method);
			}
		}

		internal override string Describe() =>
			"state \"" + state + "\" at " + GetCurrentAnimatorStateInfo(0).normalizedTime.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " speed " + Engine.Number(speed);
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;

		internal override string Describe() => "camera field of view " + Engine.Number(fieldOfView);
	}

	public class Canvas : Behaviour
	{
		internal override void OnEnabledChanged() => Engine.Log(gameObject.name + " canvas " + (enabled ? "on" : "off"));
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		private Vector2 offset;

		/// <summary>
		/// The texture name is ignored and a single offset is kept, unlike Unity, which keeps an
		/// offset for each texture property.
		/// </summary>
		public void SetTextureOffset(string name, Vector2 value) => offset = value;

		public override string ToString() => name + " offset " + Engine.Number(offset.y);
	}

	public class Renderer : Component
	{
		public Material material;

		internal override string Describe() => "material " + material;
	}
}
