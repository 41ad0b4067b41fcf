/*
 * Each LateUpdate eases the machine toward tempTarget plus offset and refuses moves that leave the
 * limit box. It then compares the result with last frame's position to start or stop the machine
 * sound and to spin two gears.
 */
using UnityEngine;

//This class smoothly moves the target machine towards its target inside the given limits

public class RalnevexSmoothFollow2D : MonoBehaviour
{
	public Vector3 tempTarget;
	private Vector3 positionAux;
	public Vector2 positionLimit1;
	public Vector2 positionLimit2;
	private Transform thisTransform;
	public AudioClip snd_tumba_targetmachine;
	private bool isMoving;
	public float errorRange;
	public Transform RotateEngrane1;
	public Transform RotateEngrane2;
	public float currentSpeed;
	private RalnevexGameState ralnevexGS;
	private AudioSource targetMachineSound;
	private bool playing;
	public float smoothTime = 0.3f;
	private Vector3 velocity = Vector3.zero;
	public Vector3 offset = Vector3.zero;
	
	void Awake()
	{
		ralnevexGS = (RalnevexGameState) FindObjectOfType(typeof(RalnevexGameState));
	}
	
	void Start()
	{
		thisTransform = transform;
		// Starting the target at the current position keeps the machine still until
		// UpdateTempTarget is called.
		tempTarget = positionAux = thisTransform.position;
		isMoving = false;
	}
	
	public void UpdateTempTarget(Vector3 newPosition)
	{
		tempTarget = newPosition;
	}
	
	void LateUpdate()
	{
		Vector3 pos = thisTransform.position;
		float time = smoothTime;
		// velocity must persist between frames for SmoothDamp to ease correctly.
		pos = new Vector3(Mathf.SmoothDamp(pos.x, tempTarget.x + offset.x, ref velocity.x, time), Mathf.SmoothDamp(pos.y, tempTarget.y + offset.y, ref velocity.y, time), Mathf.SmoothDamp(pos.z, tempTarget.z + offset.z, ref velocity.z, time));
		
		/* Outside the limits the position is kept */
		if (!(pos.x <= positionLimit2.x) || pos.x < positionLimit1.x)
		{
			// X stays within positionLimit1.x to positionLimit2.x. A step past either edge keeps
			// the old value rather than clamping to the edge.
			pos.x = thisTransform.position.x;
		}
		if (!(pos.y <= positionLimit1.y) || pos.y < positionLimit2.y)
		{
			// For y the order is reversed, so positionLimit2.y is the lower edge.
			pos.y = thisTransform.position.y;
		}
		thisTransform.position = pos;
		
		// A y step beyond errorRange enters this branch even while the machine is already moving.
		// The playing flag keeps the clip from starting twice.
		if (!isMoving && (!(pos.x >= positionAux.x - errorRange) || !(pos.x <= positionAux.x + errorRange)) || (!(pos.y >= positionAux.y - errorRange) || pos.y > positionAux.y + errorRange))
		{
			SoundPlay();
			isMoving = true;
		}
		else if (isMoving && pos.x > positionAux.x - errorRange && pos.x < positionAux.x + errorRange && pos.y > positionAux.y - errorRange && pos.y < positionAux.y + errorRange)
		{
			// Stops only when both axes moved less than errorRange; for example, with errorRange
			// 0.01 each axis must move under 0.01.
			SoundStop();
			isMoving = false;
		}
		
		/* The gears turn while the machine moves */
		if (isMoving)
		{
			RotateEngrane1.Rotate(0, currentSpeed * Time.deltaTime, 0, Space.Self);
			RotateEngrane2.Rotate(0, currentSpeed * Time.deltaTime, 0, Space.Self);
		}
		// Saved for the next frame's movement check.
		positionAux = pos;
	}
	
	void SetOffset(Vector3 offset)
	{
		this.offset = offset;
	}
	
	void SoundPlay()
	{
		if (snd_tumba_targetmachine != null && !playing)
		{
			playing = true;
			targetMachineSound = ralnevexGS.audioManager.Play(snd_tumba_targetmachine, transform, 1f, 1f, false, false);
		}
	}
	
	void SoundStop()
	{
		playing = false;
		if (snd_tumba_targetmachine != null)
		{
			targetMachineSound.Stop();
		}
	}
}
