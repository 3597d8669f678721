// Stand-in for Demigiant's DOTween (DG.Tweening): sequences and the two transform moves the game
// asks for, advanced on Time.deltaTime by a hidden updater behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease { OutQuad }

	public abstract class Tween
	{
		internal bool m_Killed;
		protected float m_Elapsed;

		public void Kill () { m_Killed = true; }

		// Moves the tween on; true once it is over.
		internal abstract bool Advance (float deltaTime);
	}

	// Intervals and callbacks, run in the order they were appended.
	public class Sequence : Tween
	{
		float m_Length;
		readonly List<(float at, TweenCallback callback)> m_Steps = new List<(float, TweenCallback)> ();

		public Sequence AppendInterval (float interval)
		{
			m_Length += interval;
			return this;
		}

		public Sequence AppendCallback (TweenCallback callback)
		{
			m_Steps.Add ((m_Length, callback));
			return this;
		}

		internal override bool Advance (float deltaTime)
		{
			m_Elapsed += deltaTime;
			while (!m_Killed && m_Steps.Count > 0 && m_Steps [0].at <= m_Elapsed) {
				TweenCallback callback = m_Steps [0].callback;
				m_Steps.RemoveAt (0);
				callback ();
			}
			return m_Killed || (m_Steps.Count == 0 && m_Elapsed >= m_Length);
		}
	}

	// A move of a transform's local position; it stops when its target is destroyed.
	public class Tweener : Tween
	{
		readonly Transform m_Target;
		readonly Vector3 m_Start, m_End;
		readonly float m_Duration;
		readonly VectorOptions m_Options;
		float m_Done;

		internal Tweener (Transform target, Vector3 end, float duration, VectorOptions options)
		{
			m_Target = target;
			m_Start = target.localPosition;
			m_End = end;
			m_Duration = duration;
			m_Options = options;
		}

		// OutQuad, the only ease the game asks for, is also the default.
		public Tweener SetEase (Ease ease)
		{
			return this;
		}

		internal override bool Advance (float deltaTime)
		{
			if (m_Killed || !m_Target) {
				return true;
			}
			m_Elapsed = Math.Min (m_Elapsed + deltaTime, m_Duration);
			float t = m_Elapsed / m_Duration;
			float eased = t * (2 - t);
			if (m_Options.m_OnlyX) {
				m_Target.localPosition = new Vector3 (m_Start.x + (m_End.x - m_Start.x) * eased, m_Target.localPosition.y, m_Target.localPosition.z);
			} else {
				// Relative: only this step's share is added, so moves that overlap add up.
				m_Target.localPosition = m_Target.localPosition + m_End * (eased - m_Done);
			}
			m_Done = eased;
			return m_Elapsed >= m_Duration;
		}
	}

	public static class DOTween
	{
		static DOTweenComponent s_Updater;

		public static Sequence Sequence () { return Add (new Sequence ()); }

		internal static T Add<T> (T tween) where T : Tween
		{
			if (!s_Updater) {
				GameObject go = new GameObject ("[DOTween]");
				go.hideFlags = HideFlags.HideAndDontSave;
				s_Updater = go.AddComponent<DOTweenComponent> ();
			}
			s_Updater.m_Tweens.Add (tween);
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOBlendableLocalMoveBy (this Transform target, Vector3 by, float duration)
		{
			return DOTween.Add (new Tweener (target, by, duration, new VectorOptions ()));
		}

		public static Tweener DOLocalMoveX (this Transform target, float endValue, float duration)
		{
			return DOTween.Add (new Tweener (target, new Vector3 (endValue, 0), duration, new VectorOptions { m_OnlyX = true }));
		}
	}
}

namespace DG.Tweening.Core
{
	// The hidden updater: each frame it advances the running tweens by Time.deltaTime.
	public class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> m_Tweens = new List<Tween> ();

		void Update ()
		{
			foreach (Tween tween in m_Tweens.ToArray ()) {
				if (tween.Advance (Time.deltaTime)) {
					m_Tweens.Remove (tween);
				}
			}
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	// How a move reads its end value: an x to reach, or a change to add on.
	public struct VectorOptions
	{
		public bool m_OnlyX;
	}
}
