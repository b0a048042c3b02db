// Stand-in for HOTween: tweens that move a property or field of their target over the host's frames, then call back.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseOutCubic, EaseOutBounce }

	public class TweenEvent
	{
		public object[] parms;
	}

	public class TweenParms
	{
		internal string id;
		internal bool autoKill = true, paused;
		internal float delay;
		internal EaseType ease = EaseType.EaseOutQuad;
		internal class Property { public string name; public object value; public bool relative; }
		internal List<Property> props = new List<Property>();
		internal Core.TweenDelegate.TweenCallback onComplete;
		internal Core.TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] completeParms;

		public TweenParms Id(string id) { this.id = id; return this; }
		public TweenParms AutoKill(bool active) { autoKill = active; return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Pause() { return Pause(true); }
		public TweenParms Pause(bool pause) { paused = pause; return this; }
		public TweenParms Prop(string propName, object endVal) { return Prop(propName, endVal, false); }

		// A property named again replaces the earlier one.
		public TweenParms Prop(string propName, object endVal, bool isRelative)
		{
			props.RemoveAll(p => p.name == propName);
			props.Add(new Property { name = propName, value = endVal, relative = isRelative });
			return this;
		}

		public TweenParms OnComplete(Core.TweenDelegate.TweenCallback function) { onComplete = function; return this; }
		public TweenParms OnComplete(Core.TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onCompleteWParms = function;
			completeParms = funcParms;
			return this;
		}

		internal TweenParms Copy()
		{
			TweenParms copy = (TweenParms)MemberwiseClone();
			copy.props = new List<Property>(props);
			return copy;
		}
	}

	public class Tweener
	{
		internal object target;
		internal float duration, elapsed;
		internal TweenParms parms;
		internal object[] from, to;
		internal MemberInfo[] members;
		internal bool complete;

		object Get(MemberInfo m) { return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target); }
		void Set(MemberInfo m, object v) { if (m is PropertyInfo p) p.SetValue(target, v); else ((FieldInfo)m).SetValue(target, v); }

		// Start values are read when the tween first moves, after its delay.
		internal void Step(float dt)
		{
			if (parms.paused || complete) return;
			elapsed += dt;
			if (elapsed < parms.delay) return;
			if (from == null)
			{
				int n = parms.props.Count;
				members = new MemberInfo[n]; from = new object[n]; to = new object[n];
				for (int i = 0; i < n; i++)
				{
					TweenParms.Property p = parms.props[i];
					members[i] = (MemberInfo)target.GetType().GetProperty(p.name) ?? target.GetType().GetField(p.name);
					from[i] = Get(members[i]);
					to[i] = p.relative ? Add(from[i], p.value) : p.value;
				}
			}
			float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - parms.delay) / duration);
			float e = Ease(parms.ease, t);
			for (int i = 0; i < members.Length; i++) Set(members[i], Lerp(from[i], to[i], e));
			if (t < 1) return;
			complete = true;
			if (parms.onComplete != null) parms.onComplete();
			if (parms.onCompleteWParms != null) parms.onCompleteWParms(new TweenEvent { parms = parms.completeParms });
		}

		internal void Rewind()
		{
			if (from != null) for (int i = 0; i < members.Length; i++) Set(members[i], from[i]);
			from = null;
			elapsed = 0;
			complete = false;
		}

		static float Ease(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return t * (2 - t);
				case EaseType.EaseInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
				case EaseType.EaseOutCubic: return 1 + (t - 1) * (t - 1) * (t - 1);
				case EaseType.EaseOutBounce:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
				default: return t;
			}
		}

		static object Add(object a, object b)
		{
			if (a is Vector3 v) return v + (Vector3)b;
			if (a is Color c) { Color d = (Color)b; return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a); }
			return (float)a + Convert.ToSingle(b);
		}

		/// <summary>
		/// Only Vector3, Color and float members can be tweened here: any other value, an int
		/// included, fails the unboxing cast to float, whereas HOTween has plugins for ints,
		/// Vector2, Quaternion, Rect and other types.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			if (a is Vector3 v) return v + ((Vector3)b - v) * t;
			if (a is Color c) { Color d = (Color)b; return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t); }
			float f = (float)a;
			return f + (Convert.ToSingle(b) - f) * t;
		}
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		/// <summary>
		/// Empty in this stub, since the static constructor hooks the per-frame update on first
		/// use; HOTween's Init creates the object whose updates drive all tweens.
		/// </summary>
		public static void Init() { }

		static HOTween()
		{
			Host.OnFrame += () =>
			{
				foreach (Tweener tw in tweens.ToArray())
				{
					tw.Step(Time.deltaTime);
					if (tw.complete && tw.parms.autoKill) tweens.Remove(tw);
				}
			};
		}

		// The parms are copied, so later changes to them do not reach this tween.
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tw = new Tweener { target = target, duration = duration, parms = parms.Copy() };
			tweens.Add(tw);
			return tw;
		}

		public static int Play(string id)
		{
			int n = 0;
			foreach (Tweener tw in tweens) if (tw.parms.id == id) { tw.parms.paused = false; n++; }
			return n;
		}

		public static int Restart(string id)
		{
			int n = 0;
			foreach (Tweener tw in tweens) if (tw.parms.id == id) { tw.Rewind(); tw.parms.paused = false; n++; }
			return n;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}
