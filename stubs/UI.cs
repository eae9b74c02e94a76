// A plain stand-in for Unity's engine, written for this project: its UI and its audio mixer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Button : Component
	{
		/// <summary>
		/// Wired by the host, as a scene's button would be.
		/// </summary>
		public Action onClick;

		/// <summary>
		/// The host's click: onClick runs in the next frame after the scripts' Update, where Unity's event system would
		/// run it.
		/// </summary>
		public void Click()
		{
			Engine.clicks.Add(onClick);
		}
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Slider : Component
	{
		float current;
		public Action<float> onValueChanged;

		/// <summary>
		/// A new value calls onValueChanged, as Unity does.
		/// </summary>
		public float value {
			get { return current; }
			set {
				if (value != current) {
					current = value;
					if (onValueChanged != null) {
						onValueChanged(value);
					}
				}
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

		/// <summary>
		/// The exposed parameters, each starting at 0.
		/// </summary>
		public AudioMixer(params string[] parameters)
		{
			foreach (string parameter in parameters) {
				exposed[parameter] = 0;
			}
		}

		public bool GetFloat(string name, out float value)
		{
			return exposed.TryGetValue(name, out value);
		}

		public bool SetFloat(string name, float value)
		{
			if (!exposed.ContainsKey(name)) {
				return false;
			}
			exposed[name] = value;
			return true;
		}

		public override string ToString()
		{
			return "(" + string.Join(" ", exposed.Select(p => p.Key + "=" + p.Value)) + ")";
		}
	}
}
