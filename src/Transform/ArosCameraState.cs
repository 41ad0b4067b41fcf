/*
 * The three states of the Aros camera: Lerpzing, Stop and Shaking.
 */
using UnityEngine;

public enum ArosCameraState
{
    Lerpzing,
    Stop,
    Shaking
}
