// Stand-in for UnityEngine (Unity's engine is not available here): the player loop that sends Unity's messages
// (Awake, Start, Update, OnGUI, OnApplicationQuit) to components and steps coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the registered components and their coroutines and drives them one frame at a time.
	/// Add sends Awake. Each RunFrame advances the frame count and time, feeds in the input events,
	/// calls Start once per behaviour before its first Update, then steps the coroutines after the
	/// Updates. It then runs OnGUI with a Layout pass before each event and a final Repaint, whose
	/// drawn text becomes the screen. A coroutine is a stack of nested enumerators: it waits on a
	/// WWW until that is done and otherwise resumes the next frame.
	/// </summary>
	internal static class PlayerLoop
	{
		private class Routine
		{
			public MonoBehaviour Owner;
			public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
			public WWW Wait;
			public int Frame;
			public bool Done;
		}

		internal static readonly List<Component> Components = new List<Component>();
		private static readonly HashSet<Component> sStarted = new HashSet<Component>();
		private static readonly List<Routine> sRoutines = new List<Routine>();
		private static readonly Dictionary<string, MethodInfo> sMessages = new Dictionary<string, MethodInfo>();
		internal static int Frame;
		internal static bool Ended;

		internal static void Add(Component c)
		{
			Components.Add(c);
			if (c is MonoBehaviour) Send(c, "Awake");
		}

		internal static void Remove(Component c)
		{
			Components.Remove(c);
			sStarted.Remove(c);
			foreach (Routine r in sRoutines)
				if (r.Owner == c) r.Done = true;
		}

		internal static void Reset()
		{
			Components.Clear();
			sStarted.Clear();
			sRoutines.Clear();
			Ended = false;
		}

		// Unity's messages are looked up by name on the most derived declaration, whatever their access.
		private static MethodInfo Find(Type type, string name, Type[] args)
		{
			string key = type.FullName + "." + name + "/" + args.Length;
			MethodInfo m;
			if (sMessages.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
			sMessages[key] = m;
			return m;
		}

		internal static bool Has(Component c, string name) { return Find(c.GetType(), name, Type.EmptyTypes) != null; }

		// Calls the message if the component has it; an exception is logged, as Unity does, and the loop goes on.
		internal static object Send(Component c, string name, params object[] args)
		{
			Type[] types = new Type[args.Length];
			for (int i = 0; i < args.Length; i++) types[i] = args[i].GetType();
			MethodInfo m = Find(c.GetType(), name, types);
			if (m == null) return null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in Components)
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		// A coroutine runs at once up to its first yield, then once a frame after the Updates.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return;
			Routine r = new Routine { Owner = owner };
			r.Stack.Push(routine);
			sRoutines.Add(r);
			Step(r);
		}

		private static void Step(Routine r)
		{
			r.Frame = Frame;
			while (!r.Done)
			{
				if (r.Wait != null)
				{
					if (!r.Wait.isDone) return;
					r.Wait = null;
				}
				IEnumerator top = r.Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					r.Done = true;
					return;
				}
				if (!more)
				{
					r.Stack.Pop();
					if (r.Stack.Count == 0) r.Done = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					r.Stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WWW) r.Wait = (WWW)current;
				return; // null (or anything else): the next frame
			}
		}

		internal static void RunFrame(List<Event> events)
		{
			if (Ended) return;
			Frame++;
			Time.NextFrame();
			Input.BeginFrame(events);

			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
			{
				if (sStarted.Contains(b) || !Components.Contains(b)) continue;
				sStarted.Add(b);
				IEnumerator co = Send(b, "Start") as IEnumerator;
				if (co != null) StartCoroutine(b, co);
			}
			foreach (MonoBehaviour b in all)
				if (sStarted.Contains(b) && Components.Contains(b)) Send(b, "Update");

			foreach (Routine r in sRoutines.ToArray())
				if (!r.Done && r.Frame < Frame) Step(r);
			sRoutines.RemoveAll(r => r.Done);

			List<MonoBehaviour> guis = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in Behaviours())
				if (sStarted.Contains(b) && Has(b, "OnGUI")) guis.Add(b);
			foreach (Event e in events)
			{
				OnGUI(guis, new Event(EventType.Layout));
				OnGUI(guis, e);
			}
			OnGUI(guis, new Event(EventType.Layout));
			GUI.sDrawn = new List<ScreenText>();
			OnGUI(guis, new Event(EventType.Repaint));
			StandIn.sScreen = GUI.sDrawn;
			GUI.sDrawn = null;
		}

		private static void OnGUI(List<MonoBehaviour> guis, Event e)
		{
			Event.current = e;
			foreach (MonoBehaviour b in guis)
			{
				if (!Components.Contains(b)) continue;
				GUI.ResetState();
				Send(b, "OnGUI");
			}
			GUI.ResetState();
		}

		internal static void Quit()
		{
			if (Ended) return;
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit");
			Ended = true;
		}
	}
}
