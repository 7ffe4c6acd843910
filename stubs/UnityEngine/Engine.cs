// Stands in for the Unity engine's frame loop: Awake when a component wakes on an active object,
// every pending Start before the frame's Updates, Update on active objects, then coroutines and
// Invoke timers, with Time moved on by a fixed step. Not the engine's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
			public int steppedInFrame;
		}

		class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static List<Routine> routines = new List<Routine> ();
		static List<Timer> timers = new List<Timer> ();
		static int frame;

		/// <summary>
		/// Forgets every object, coroutine and timer, and sets the clock back to 0, for a new scene.
		/// </summary>
		public static void Reset ()
		{
			behaviours.Clear ();
			routines.Clear ();
			timers.Clear ();
			frame = 0;
			Input.Clear ();
		}

		/// <summary>
		/// Runs one frame of 1/60 s.
		/// </summary>
		public static void RunFrame ()
		{
			Time.time = frame++ * Time.deltaTime;
			Input.NextFrame ();
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (b.awoken && !b.started && Live (b)) {
					b.started = true;
					var steps = Call (b, "Start") as IEnumerator;
					if (steps != null)
						AddRoutine (b, steps);
				}
			}
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (b.started && Live (b))
					Call (b, "Update");
			}
			foreach (Routine r in routines.ToArray ()) {
				if (r.steppedInFrame != frame && Time.time >= r.resumeAt && !r.owner.destroyed)
					Step (r);
			}
			foreach (Timer t in timers.ToArray ()) {
				if (Time.time >= t.at && timers.Remove (t))
					Call (t.owner, t.method);
			}
			behaviours.RemoveAll (b => b.destroyed);
		}

		static bool Live (MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject.activeInHierarchy;
		}

		internal static void Register (Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null)
				behaviours.Add (b);
		}

		/// <summary>
		/// Awake for every component of the object and its active children that has not woken yet.
		/// </summary>
		internal static void Wake (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				if (!c.awoken) {
					c.awoken = true;
					c.OnAwake ();
					if (c is MonoBehaviour)
						Call (c, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				if (child.gameObject.activeSelf)
					Wake (child.gameObject);
			}
		}

		internal static object Call (Object target, string method)
		{
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m == null ? null : m.Invoke (target, null);
		}

		/// <summary>
		/// A coroutine runs to its first yield at once, as in the engine.
		/// </summary>
		internal static void AddRoutine (MonoBehaviour owner, IEnumerator steps)
		{
			var r = new Routine { owner = owner, steps = steps };
			routines.Add (r);
			Step (r);
		}

		static void Step (Routine r)
		{
			r.steppedInFrame = frame;
			if (!r.steps.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			var wait = r.steps.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}

		internal static void AddTimer (MonoBehaviour owner, string method, float delay)
		{
			timers.Add (new Timer { owner = owner, method = method, at = Time.time + delay });
		}

		internal static void CancelTimers (MonoBehaviour owner, string method)
		{
			timers.RemoveAll (t => t.owner == owner && t.method == method);
		}
	}
}
