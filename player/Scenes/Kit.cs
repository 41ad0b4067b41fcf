// What the scene set-ups share: objects with components, blank placeholder art named as the code names it
// (the art is not in this repository), animations with named clips of a given length, prefabs.
using System;
using UnityEngine;

namespace Scenes
{
	public static class Kit
	{
		public static GameObject Go(string name, params Type[] components) { return new GameObject(name, components); }
		public static GameObject Go(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			go.transform.parent = parent;
			return go;
		}
		public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }
		public static Texture2D Tex(string name) { return new Texture2D(name); }
		public static Texture2D Tex(string name, int width, int height) { return new Texture2D(name, width, height); }
		public static Texture2D[] Texs(params string[] names) { return Array.ConvertAll(names, n => new Texture2D(n)); }
		public static AudioClip Clip(string name) { return new AudioClip(name, 1f); }
		public static AudioClip Clip(string name, float length) { return new AudioClip(name, length); }
		public static AudioClip[] Clips(params string[] names) { return Array.ConvertAll(names, n => new AudioClip(n, 1f)); }

		// Animation with clips given as name, length, name, length...; the first is the default clip.
		public static Animation Anim(GameObject go, params object[] clips)
		{
			Animation a = (Animation)go.GetComponent(typeof(Animation)) ?? Add<Animation>(go);
			a.playAutomatically = false;
			for (int i = 0; i + 1 < clips.Length; i += 2)
				a.AddClip(new AnimationClip((string)clips[i], Convert.ToSingle(clips[i + 1])), (string)clips[i]);
			return a;
		}

		// A GUITexture at a fraction of the screen with a pixel inset, as Unity's inspector sets it.
		public static GUITexture GuiTex(string name, string texture, float x, float y, Rect inset, Transform parent = null)
		{
			GameObject go = Go(name, parent);
			go.transform.position = new Vector3(x, y, 0);
			go.transform.localScale = Vector3.zero;
			GUITexture g = Add<GUITexture>(go);
			g.texture = texture != null ? Tex(texture) : null;
			g.pixelInset = inset;
			return g;
		}
		public static GUIText GuiText(string name, float x, float y, Transform parent = null)
		{
			GameObject go = Go(name, parent);
			go.transform.position = new Vector3(x, y, 0);
			return Add<GUIText>(go);
		}

		// A GUITexture button over the other GUI, under an object whose Animation has the clips CommonButtonBehavior plays.
		public static CommonButtonBehavior Button(string name, string texture, float x, float y, Rect inset, Transform parent)
		{
			GameObject holder = Go(name + "Anim", parent);
			Anim(holder, "Normal", 0.2f, "Over", 0.2f, "Active", 0.2f, "Intro", 0.2f);
			GUITexture g = GuiTex(name, texture, x, y, inset, holder.transform);
			g.transform.position = new Vector3(x, y, 1);
			return Add<CommonButtonBehavior>(g.gameObject);
		}

		public static Camera MainCamera()
		{
			GameObject go = Go("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener));
			go.tag = "MainCamera";
			return go.camera;
		}

		// An object kept out of the scene, that Instantiate copies.
		public static GameObject Prefab(string name, params Type[] components) { return Host.Prefab(Go(name, components)); }
	}
}
