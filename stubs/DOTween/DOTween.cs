// Replacement for DOTween (DG.Tweening), which can't be had here: tweens that really move, turn and scale transforms each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D }
	public enum RotateMode { FastBeyond360 }
	public enum Ease { Linear, InOutSine }
	public enum AxisConstraint { None }

	public abstract class Tween
	{
		public TweenCallback onPause;
		internal TweenCallback onComplete;
		internal float duration, time;
		internal int loops = 1, loopsDone;
		internal Ease ease;
		internal bool killed;

		protected Tween() { DOTween.Add(this); }

		public void Kill(bool complete = false)
		{
			if (complete && !killed) { Apply(1f); onComplete?.Invoke(); }
			killed = true;
		}

		internal abstract void Apply(float t);

		/// <summary>Moves the tween on by dt; false once it has ended. A loop starts again from the start values.</summary>
		internal virtual bool Update(float dt)
		{
			if (killed) return false;
			time += dt;
			while (time >= duration)
			{
				Apply(1f);
				if (loops >= 0 && ++loopsDone >= loops) { killed = true; onComplete?.Invoke(); return false; }
				time -= duration;
			}
			Apply(ease == Ease.InOutSine ? (1f - (float)Math.Cos(Math.PI * time / duration)) / 2f : time / duration);
			return true;
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Action<float>> _begin;
		Action<float> _apply;
		internal bool closePath;

		/// <summary>begin reads the start values when the tween first runs and gives the setter for each eased fraction.</summary>
		internal Tweener(float duration, Func<Action<float>> begin) { this.duration = duration; _begin = begin; }

		internal override void Apply(float t) => (_apply ??= _begin?.Invoke())?.Invoke(t);

		public Tweener SetOptions(bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
		{
			this.closePath = closePath;
			return this;
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> _items = new List<Tween>();

		public Sequence Append(Tween t)
		{
			DOTween.tweens.Remove(t);
			_items.Add(t);
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback) => Append(new Tweener(0f, null) { onComplete = callback });

		internal override void Apply(float t) { }

		internal override bool Update(float dt)
		{
			if (killed) return false;
			for (; _items.Count > 0; dt = 0f)
			{
				if (_items[0].Update(dt)) return true;
				_items.RemoveAt(0);
			}
			killed = true;
			onComplete?.Invoke();
			return false;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent _component;

		public static Sequence Sequence() => new Sequence();

		internal static void Add(Tween t)
		{
			// Tweens live on a hidden object; when the scene that held it is gone, so are they.
			if (!_component)
			{
				tweens.Clear();
				_component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}
	}

	class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			foreach (Tween t in DOTween.tweens.ToArray())
			{
				try { if (!t.Update(Time.deltaTime)) DOTween.tweens.Remove(t); }
				catch (Exception e) { DOTween.tweens.Remove(t); Debug.LogError(e); }
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		/// <summary>Every tween here is killed when it completes; one kept alive could not be restarted anyway.</summary>
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween => t;
	}

	public static class ShortcutExtensions
	{
		/// <summary>Turns by endValue (degrees) from the rotation the tween starts at, beyond 360.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.FastBeyond360) =>
			new Tweener(duration, () =>
			{
				Quaternion from = target.rotation;
				return f => target.rotation = from * Quaternion.Euler(endValue.x * f, endValue.y * f, endValue.z * f);
			});

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			new Tweener(duration, () =>
			{
				Vector3 from = target.localScale;
				return f => target.localScale = Vector3.LerpUnclamped(from, endValue, f);
			});

		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D) =>
			Path(target, path, duration, pathType, false);

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
			Path(target, path, duration, pathType, true);

		/// <summary>From where the target stands through each waypoint (back to the start when closed), at an even speed along the chords.</summary>
		static Tweener Path(Transform target, Vector3[] waypoints, float duration, PathType type, bool local)
		{
			Tweener tween = null;
			tween = new Tweener(duration, () =>
			{
				var p = new List<Vector3> { local ? target.localPosition : target.position };
				p.AddRange(waypoints);
				if (tween.closePath) p.Add(p[0]);
				float[] at = new float[p.Count];
				for (int i = 1; i < p.Count; i++) at[i] = at[i - 1] + Vector3.Distance(p[i - 1], p[i]);
				return f =>
				{
					float d = f * at[at.Length - 1];
					int i = 1;
					while (i < at.Length - 1 && at[i] < d) i++;
					float s = at[i] > at[i - 1] ? (d - at[i - 1]) / (at[i] - at[i - 1]) : 1f;
					Vector3 v = type == PathType.Linear ? Vector3.LerpUnclamped(p[i - 1], p[i], s) : CatmullRom(p, i - 1, s, tween.closePath);
					if (local) target.localPosition = v;
					else target.position = v;
				};
			});
			return tween;
		}

		/// <summary>The Catmull-Rom segment from p[i] to p[i + 1], which passes through both.</summary>
		static Vector3 CatmullRom(List<Vector3> p, int i, float s, bool closed)
		{
			int n = p.Count;
			Vector3 a = i > 0 ? p[i - 1] : closed ? p[n - 2] : p[i];
			Vector3 b = p[i], c = p[i + 1];
			Vector3 d = i + 2 < n ? p[i + 2] : closed ? p[1] : c;
			return 0.5f * (2f * b + (c - a) * s + (2f * a - 5f * b + 4f * c - d) * (s * s) + (3f * b - a - 3f * c + d) * (s * s * s));
		}
	}
}
