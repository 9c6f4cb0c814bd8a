// Stand-in for the iTween plug-in (an asset-store tweening library), written for this project: only the calls the
// scripts make. Each tween is an iTween component on its target doing plain timed motion; it removes itself when done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
	public string _name;
	string type;
	float time, elapsed;
	bool quad;
	Vector3 amount, from, to;

	// Prepares an object for tweening; nothing to prepare here.
	public static void Init(GameObject target) { }

	public static void Stop()
	{
		foreach (iTween t in FindObjectsOfType(typeof(iTween))) Destroy(t);
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		foreach (var t in On(target, includechildren)) Destroy(t);
	}

	public static int Count(GameObject target) => On(target, false).Count;

	// Shakes the position randomly within "amount" for "time" seconds, then puts it back.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		var t = Add(target, "shake", args);
		t.amount = (Vector3)args["amount"];
		t.from = target.transform.localPosition;
	}

	// Turns the object to face "looktarget" over "time" seconds ("easetype" linear or easeInOutQuad).
	public static void LookTo(GameObject target, Hashtable args)
	{
		var t = Add(target, "look", args);
		var d = (Vector3)args["looktarget"] - target.transform.position;
		t.from = target.transform.eulerAngles;
		t.to = new Vector3(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		t.quad = args["easetype"] as string == "easeInOutQuad";
	}

	static List<iTween> On(GameObject target, bool children)
	{
		var list = new List<iTween>();
		foreach (iTween t in FindObjectsOfType(typeof(iTween)))
			for (var p = t.transform; p != null && (children || p == t.transform); p = p.parent)
				if (p.gameObject == target) { list.Add(t); break; }
		return list;
	}

	// A new tween replaces a running one of the same kind on the target.
	static iTween Add(GameObject target, string type, Hashtable args)
	{
		foreach (var old in On(target, false)) if (old.type == type) Destroy(old);
		var t = (iTween)target.AddComponent(typeof(iTween));
		t.type = type;
		t._name = args["name"] as string;
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		return t;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = time > 0 ? Mathf.Min(elapsed / time, 1) : 1;
		if (type == "shake")
			transform.localPosition = p < 1 ? from + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) : from;
		else
		{
			float e = !quad ? p : p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
			transform.eulerAngles = new Vector3(Turn(from.x, to.x, e), Turn(from.y, to.y, e), Turn(from.z, to.z, e));
		}
		if (p >= 1) Destroy(this);
	}

	static float Turn(float a, float b, float e) => a + ((b - a) % 360 + 540) % 360 * e - 180 * e;
}
