/*
 * Holds digit textures and the LaTraesScore component found on the object named Score at Start,
 * and maps an integer to the texture for one of its decimal digits.
 */
using UnityEngine;
using System;


public class LaTraesGUI : MonoBehaviour
{
	
	public Texture PlayerBG1;
	public Texture PlayerBG2;
	public Texture PlayerBG3;
	public Texture PlayerBG4;
    private float BGFaceHeight;
    public float BGFaceHeightFraction = 0.1f;
    public LaTraesScore score;
    public Texture[] numbers = new Texture[10];
    public Texture Circulo;
    public Texture Bengala;

    private float score1X = 0.09f;
    private float score2X = 0.34f;
    private float score3X = 0.59f;
    private float score4X = 0.84f;
    private float scoreY = 0.9f;
    private int scoreGUISize = 32;
    private float[] scoreGUIWidth = new float[4];
    private Rect[] rect = new Rect[4];
    private float WI;
    private float HE;

	
	void Start () 
	{
        score = (LaTraesScore)GameObject.Find("Score").GetComponent(typeof(LaTraesScore));

	}
	
	void Update () 
	{
	}
	
    /// <summary>
    /// Takes the first character of the decimal string, so 472 gives numbers[4]; numbers must hold
    /// a texture for every digit 0 to 9.
    /// </summary>
    public Texture IntUnitsToTextures(int score)
    {
        string numberStr = score.ToString();
        int number = System.Convert.ToInt32(numberStr.Substring(0, 1));
        return numbers[number];
    }

    /// <summary>
    /// Takes the second character, so 472 gives numbers[7]; the value needs at least two digits.
    /// </summary>
    private Texture IntTensToTextures(int score)
    {
        string numberStr = score.ToString();
        int number = System.Convert.ToInt32(numberStr.Substring(1, 1));
        return numbers[number];

    }

    /// <summary>
    /// Takes the third character, so 472 gives numbers[2].
    /// </summary>
    private Texture IntHundredsToTextures(int score)
    {
        string numberStr = score.ToString();
        int number = System.Convert.ToInt32(numberStr.Substring(2, 1));
        return numbers[number];

    }
}
