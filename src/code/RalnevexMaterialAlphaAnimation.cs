/*
 * Builds an alpha animation for the object's material at startup. It either plays the animation at
 * once or keeps the object hidden until AnimationAlphaPlay shows it and fades it.
 */
using UnityEngine;

//This class builds an animation of the material alpha value

[RequireComponent(typeof(Animation))]
public class RalnevexMaterialAlphaAnimation : MonoBehaviour
{
	public bool isLoopOne;
	public bool isLoopMode;
	private AnimationClip clip;
	public float timeAlphaEnd = 4f;
	public float initialAlphaValue = 0.5f;
	public float finalAlphaValue = 1f;
	
	void Start()
	{
		clip = new AnimationClip();
		AnimationCurve curve;
		if (!isLoopOne)
		{
			Keyframe[] keys = new Keyframe[2];
			keys[0] = new Keyframe(0, initialAlphaValue, 0, 0);
			keys[1] = new Keyframe(timeAlphaEnd, finalAlphaValue, 0, 0);
			curve = new AnimationCurve(keys);
		}
		else
		{
			// Rises to the final value at one second and returns to the initial value at
			// timeAlphaEnd, for example 0.5 to 1 to 0.5 over 4 s.
			Keyframe[] keys = new Keyframe[3];
			keys[0] = new Keyframe(0, initialAlphaValue, 0, 0);
			keys[1] = new Keyframe(1, finalAlphaValue, 0, 0);
			keys[2] = new Keyframe(timeAlphaEnd, initialAlphaValue, 0, 0);
			curve = new AnimationCurve(keys);
		}
		
		if (!isLoopMode)
		{
			curve.postWrapMode = WrapMode.Once;
		}
		else
		{
			curve.postWrapMode = WrapMode.Loop;
		}
		
		// The empty path targets this object, and the curve drives the alpha of the material's
		// _Color.
		clip.SetCurve("", typeof(Material), "_Color.a", curve);
		animation.AddClip(clip, clip.name);
		
		if (!isLoopOne)
		{
			animation.Play(clip.name);
		}
		else
		{
			renderer.enabled = false;
		}
	}
	
	/* Shows the object and plays the alpha animation once */
	public void AnimationAlphaPlay()
	{
		renderer.enabled = true;
		animation.Play(clip.name);
		// Start must have built the clip first. The renderer hides again after timeAlphaEnd
		// seconds.
		Invoke("RendererFalse", timeAlphaEnd);
	}
	
	void RendererFalse()
	{
		renderer.enabled = false;
	}
}
