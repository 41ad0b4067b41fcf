// Stand-in for the iTween plug-in (not in this repository): the tweens that the scripts call, moving, turning and
// fading an object over time, putting it on a path, and a full-screen camera fade.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Move, Rotate, Look, Fade, CameraFade }
	Kind kind;
	float duration, delay, elapsed;
	Vector3 from, to;
	Quaternion fromRot, toRot;
	float fromAlpha, toAlpha;
	string onComplete;
	GameObject onCompleteTarget;
	internal static GameObject s_CameraFade;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static iTween Launch(GameObject target, Kind kind, float time)
	{
		foreach (Component c in target.GetComponents(typeof(iTween)))
			if (((iTween)c).kind == kind) Destroy(c);
		iTween t = (iTween)target.AddComponent(typeof(iTween));
		t.kind = kind; t.duration = time;
		return t;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween t = Launch(target, Kind.Move, time);
		t.from = target.transform.position; t.to = position;
	}
	public static void MoveTo(GameObject target, Hashtable args)
	{
		// Only time, position, delay, oncomplete and oncompletetarget are read here; other keys
		// such as easetype are ignored, unlike iTween, which honours them.
		iTween t = Launch(target, Kind.Move, args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f);
		t.from = target.transform.position;
		t.to = args.ContainsKey("position") ? (args["position"] is Transform ? ((Transform)args["position"]).position : (Vector3)args["position"]) : t.from;
		if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("oncomplete")) t.onComplete = (string)args["oncomplete"];
		t.onCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
	}
	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		iTween t = Launch(target, Kind.Rotate, time);
		t.fromRot = target.transform.rotation; t.toRot = Quaternion.Euler(rotation);
	}
	public static void LookTo(GameObject target, Vector3 looktarget, float time)
	{
		iTween t = Launch(target, Kind.Look, time);
		t.fromRot = target.transform.rotation;
		t.toRot = Quaternion.LookRotation(looktarget - target.transform.position);
	}
	public static void FadeTo(GameObject target, float alpha, float time)
	{
		iTween t = Launch(target, Kind.Fade, time);
		t.fromAlpha = Alpha(target); t.toAlpha = alpha;
	}
	// Puts the object at a fraction (0..1) of the path through the nodes.
	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		if (path == null || path.Length == 0) return;
		if (path.Length == 1) { target.transform.position = path[0].position; return; }
		// Moves along straight segments between the nodes, unlike iTween, which follows a curved
		// spline through them.
		float f = Mathf.Clamp01(percent) * (path.Length - 1);
		int i = Math.Min((int)f, path.Length - 2);
		target.transform.position = Vector3.Lerp(path[i].position, path[i + 1].position, f - i);
	}
	public static void CameraFadeAdd(Texture2D texture, int depth)
	{
		if (s_CameraFade != null) return;
		s_CameraFade = new GameObject("iTween Camera Fade");
		GUITexture g = (GUITexture)s_CameraFade.AddComponent(typeof(GUITexture));
		g.texture = texture;
		g.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		g.color = new Color(0.5f, 0.5f, 0.5f, 0);
	}
	public static void CameraFadeTo(float amount, float time)
	{
		if (s_CameraFade == null) return;
		iTween t = Launch(s_CameraFade, Kind.CameraFade, time);
		t.fromAlpha = s_CameraFade.guiTexture.color.a; t.toAlpha = amount;
	}

	static float Alpha(GameObject go)
	{
		if (go.guiTexture != null) return go.guiTexture.color.a;
		return go.renderer != null ? go.renderer.material.color.a : 1f;
	}
	static void SetAlpha(GameObject go, float a)
	{
		if (go.guiTexture != null) { Color c = go.guiTexture.color; c.a = a; go.guiTexture.color = c; }
		if (go.renderer != null) { Color c = go.renderer.material.color; c.a = a; go.renderer.material.color = c; }
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		elapsed += Time.deltaTime;
		// Progress is linear in this stub, whereas iTween applies an easing curve to it.
		float p = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
		switch (kind)
		{
			case Kind.Move: transform.position = Vector3.Lerp(from, to, p); break;
			case Kind.Rotate:
			case Kind.Look: transform.rotation = Quaternion.Slerp(fromRot, toRot, p); break;
			default: SetAlpha(gameObject, Mathf.Lerp(fromAlpha, toAlpha, p)); break;
		}
		if (p < 1f) return;
		Destroy(this);
		if (onComplete != null && onCompleteTarget != null) onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}
}
