// Stand-in for iTween, the game's tweening library: MoveTo along a path of points, in a loop when
// asked, and iTweenPath, the path the editor draws.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInSine,
		easeOutSine,
		easeInOutSine
	}

	private Vector3[] path;
	private float time;
	private bool loop;
	private EaseType easeType;
	private bool orientToPath;
	private float elapsed;

	/// <summary>
	/// Keys and values in turn; keys are read without regard to case.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>
	/// Moves the object through the path's points in "time" seconds, again from the start when
	/// loopType is "loop", facing its way when orientToPath is set.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])args["path"];
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.loop = "loop".Equals(args["loopType"]);
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeInSine;
		tween.orientToPath = args.ContainsKey("orientToPath") && (bool)args["orientToPath"];
		target.transform.position = tween.PointAt(0);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float fraction = time > 0 ? elapsed / time : 1;
		if (loop)
			fraction -= (float)Math.Floor(fraction);
		else if (fraction >= 1)
		{
			transform.position = PointAt(1);
			Destroy(this);
			return;
		}
		Vector3 position = PointAt(Ease(fraction));
		if (orientToPath && (position - transform.position).sqrMagnitude > 0)
			transform.LookAt(position);
		transform.position = position;
	}

	private float Ease(float t)
	{
		switch (easeType)
		{
		case EaseType.easeInSine:
			return 1 - (float)Math.Cos(t * Math.PI / 2);
		case EaseType.easeOutSine:
			return (float)Math.Sin(t * Math.PI / 2);
		case EaseType.easeInOutSine:
			return (1 - (float)Math.Cos(t * Math.PI)) / 2;
		default:
			return t;
		}
	}

	/// <summary>
	/// The point at this fraction of the path's length.
	/// </summary>
	private Vector3 PointAt(float fraction)
	{
		float total = 0;
		for (int i = 1; i < path.Length; i++)
			total += Vector3.Distance(path[i - 1], path[i]);
		float left = fraction * total;
		for (int i = 1; i < path.Length; i++)
		{
			float piece = Vector3.Distance(path[i - 1], path[i]);
			if (left <= piece && piece > 0)
				return Vector3.Lerp(path[i - 1], path[i], left / piece);
			left -= piece;
		}
		return path[path.Length - 1];
	}
}

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();

	public int nodeCount
	{
		get { return nodes.Count; }
	}
}
