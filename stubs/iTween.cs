// Stand-in for the iTween tween plug-in: the scale tween and the path calls that the scripts make.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutElastic }

	Vector3 from, to;
	float time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// Tweens localScale to x, y over "time" seconds of scaled time, easing out elastically; a newer
	// ScaleTo on the object replaces the running one.
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), tween.from.z);
		tween.time = Convert.ToSingle(args["time"]);
		tween.elapsed = 0;
	}

	void Update()
	{
		if (elapsed >= time) return;
		elapsed = Math.Min(time, elapsed + Time.deltaTime);
		double t = elapsed / time;
		double ease = t == 1 ? 1 : 1 + Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3);
		transform.localScale = from + (to - from) * (float)ease;
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	// The point at a fraction (clamped to 0..1) of the way along the nodes, each stretch between two an equal part.
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		float f = Math.Clamp(percent, 0f, 1f) * (path.Length - 1);
		int i = Math.Min((int)f, path.Length - 2);
		return path[i].position + (path[i + 1].position - path[i].position) * (f - i);
	}
}
