/*
 * Drives one player character's list of animations. Awake hides and disables the character, and
 * once enabled it is shown with a trigger sphere that reacts to projectiles. Idle loops and every
 * other clip plays once, with Update falling back to idle during play. After the Fall clip, no
 * further clip starts.
 */
using UnityEngine;

//This class controls the animations of a player character

public class RalnevexPlayerAnimation : MonoBehaviour
{
	public Animations[] animations;
	public static string playerAnimation;
	private string playerAnimationAux;
	private int numberIdleAnimation;
	private bool isAnimationFinal;
	
	void Awake()
	{
		// Disabling the component keeps Start from running until other code enables it.
		DeactivatePlayers();
	}
	
	void Start()
	{
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled = true;
		}
		
		gameObject.AddComponent("SphereCollider");
		((SphereCollider) gameObject.collider).radius = 1.5f;
		// The rigidbody without gravity lets the trigger sphere report projectile contacts.
		gameObject.AddComponent("Rigidbody");
		gameObject.rigidbody.useGravity = false;
		collider.isTrigger = true;
		isAnimationFinal = false;
		
		/* The idle animation loops, the rest are played once */
		for (int i = 0; i < animations.Length; i++)
		{
			if (animations[i].enumAnimation == AnimationPlayer.Idle)
			{
				animation[animations[i].nameAnimation].wrapMode = WrapMode.Loop;
				// If several entries are Idle, the last one wins; with none, entry 0 is used.
				numberIdleAnimation = i;
			}
			else
			{
				animation[animations[i].nameAnimation].wrapMode = WrapMode.Once;
			}
		}
		animation.Play(animations[numberIdleAnimation].nameAnimation);
	}
	
	/* Called once per frame */
	void Update()
	{
		// A once-mode clip that has ended leaves nothing playing, so idle resumes.
		if (RalnevexGameState.current.gameStateID == GameStateID.PlayingStateID && !animation.isPlaying)
		{
			animation.CrossFade(animations[numberIdleAnimation].nameAnimation);
			animation.Play(animations[numberIdleAnimation].nameAnimation);
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		RalnevexShootProjectile projectile = col.GetComponent(typeof(RalnevexShootProjectile)) as RalnevexShootProjectile;
		if (projectile != null)
		{
			PlayAnimationsEffects(AnimationPlayer.Warning);
		}
	}
	
	public void PlayAnimationsEffects(AnimationPlayer animationPlayerAux)
	{
		if (!isAnimationFinal)
		{
			// A request with no matching entry falls back to entry 0.
			int index = 0;
			for (int i = 0; i < animations.Length; i++)
			{
				if (animations[i].enumAnimation == animationPlayerAux)
				{
					index = i;
					break;
				}
			}
			animation.CrossFade(animations[index].nameAnimation);
			animation.Play(animations[index].nameAnimation);
			
			// Fall is final, and later requests are ignored.
			if (animations[index].enumAnimation == AnimationPlayer.Fall)
			{
				isAnimationFinal = true;
			}
		}
	}
	
	public void DeactivatePlayers()
	{
		if (gameObject.collider != null)
		{
			Destroy(gameObject.collider);
			Destroy(gameObject.rigidbody);
		}
		
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled = false;
		}
		enabled = false;
	}
	
	/// <summary>
	/// Removes the physics components only, leaving the renderers and this component running.
	/// </summary>
	public void DeactivateChildrenCollider()
	{
		if (gameObject.collider != null)
		{
			Destroy((SphereCollider) gameObject.collider);
			Destroy(gameObject.rigidbody);
		}
	}
}
