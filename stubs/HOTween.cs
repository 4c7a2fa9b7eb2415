// Small working replacement of the HOTween tweening library, which can't be had here: the members
// the scripts call. It moves a Transform's position, or its rotation given as euler angles, over the
// engine's frames along the ease, and calls OnComplete when done.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { EaseOutQuart, EaseInOutBounce }

	public class TweenParms
	{
		internal string property;
		internal Vector3 value;
		internal bool relative;
		internal EaseType ease;
		internal Action done;

		public TweenParms Prop (string propName, object endValue, bool isRelative)
		{
			property = propName;
			value = (Vector3)endValue;
			relative = isRelative;
			return this;
		}

		public TweenParms Ease (EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms OnComplete (Action function)
		{
			done = function;
			return this;
		}
	}

	public static class HOTween
	{
		/// <summary>Tweens target's property to the end value, or by it when relative, over duration seconds.</summary>
		public static void To (object target, float duration, TweenParms parms)
		{
			var runner = GameObject.Find("HOTween");
			if (runner == null)
			{
				runner = new GameObject("HOTween");
				runner.AddComponent<Tweens>();
				UnityEngine.Object.DontDestroyOnLoad(runner);
			}
			var t = (Transform)target;
			var from = parms.property == "position" ? t.position : t.eulerAngles;
			runner.GetComponent<Tweens>().running.Add(new Tweens.Tween { target = t, parms = parms, duration = duration, from = from, to = parms.relative ? from + parms.value : parms.value });
		}
	}

	/// <summary>Moves the running tweens each frame, as the library's own hidden object does.</summary>
	class Tweens : MonoBehaviour
	{
		internal class Tween
		{
			public Transform target;
			public TweenParms parms;
			public float duration, time;
			public Vector3 from, to;
		}

		internal readonly List<Tween> running = new List<Tween>();

		void Update ()
		{
			foreach (var t in running.ToArray())
			{
				t.time += Time.deltaTime;
				var end = t.time >= t.duration - 0.0001f || !t.target.gameObject.alive;
				var v = t.from + (t.to - t.from) * Eased(t.parms.ease, end ? 1 : t.time / t.duration);
				if (t.parms.property == "position")
					t.target.position = v;
				else
					t.target.eulerAngles = v;
				if (!end)
					continue;
				running.Remove(t);
				if (t.target.gameObject.alive && t.parms.done != null)
					t.parms.done();
			}
		}

		static float Eased (EaseType ease, float k)
		{
			if (ease == EaseType.EaseOutQuart)
				return 1 - (1 - k) * (1 - k) * (1 - k) * (1 - k);
			return k < 0.5f ? (1 - Bounce(1 - 2 * k)) / 2 : (1 + Bounce(2 * k - 1)) / 2;
		}

		static float Bounce (float k)
		{
			if (k < 1 / 2.75f)
				return 7.5625f * k * k;
			if (k < 2 / 2.75f)
				return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
			if (k < 2.5f / 2.75f)
				return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
			return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
		}
	}
}
