// Replacement for the iTween plug-in, written for this project from its one caller
// (LoadingTransitionManager): MoveTo on "y" over "time" seconds of real time, then "oncomplete".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	class Tween
	{
		public GameObject target, completeTarget;
		public float fromY, toY, time;
		public DateTime start;
		public string oncomplete;
	}

	static readonly List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// A new MoveTo on a target replaces the one it is running, as iTween does.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		tweens.RemoveAll(t => ReferenceEquals(t.target, target));
		tweens.Add(new Tween {
			target = target,
			fromY = target.transform.position.y,
			toY = args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : target.transform.position.y,
			time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f,
			start = DateTime.Now,
			oncomplete = args["oncomplete"] as string,
			completeTarget = (args["oncompletetarget"] as GameObject) ?? target
		});
	}

	// Run once a frame by the engine stand-in.
	internal static void Advance()
	{
		foreach (Tween t in tweens.ToArray())
		{
			if (t.target == null) { tweens.Remove(t); continue; }
			double f = t.time <= 0 ? 1 : (DateTime.Now - t.start).TotalSeconds / t.time;
			if (f > 1) f = 1;
			Vector3 p = t.target.transform.position;
			t.target.transform.position = new Vector3(p.x, (float)(t.fromY + (t.toY - t.fromY) * f), p.z);
			if (f < 1) continue;
			tweens.Remove(t);
			if (t.oncomplete != null && t.completeTarget != null) t.completeTarget.SendMessage(t.oncomplete);
		}
	}

	internal static void Reset() { tweens.Clear(); }
}
