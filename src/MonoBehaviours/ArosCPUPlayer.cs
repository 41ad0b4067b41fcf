/*
 * Throws for a CPU-controlled ArosPlayer at a fixed interval. Every frecuency seconds it picks one
 * of four strength bands, skips the throw if that band's bottle is moving, and calls
 * ArosPlayer.MakeThrow with values scaled by accurancy. Both values start at 0 until setValues is
 * called.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Aros/ArosCPUPlayer")]
public class ArosCPUPlayer : MonoBehaviour
{
    private float frecuency;
    private float accurancy;
    private float currentTime;

    private ArosTable table;
    private ArosPlayer thisPlayer;

    private byte playerLine;

    private int[] strenghValues = new int[] { 200, 272, 300, 364, 400, 442, 500, 582 };

    private void Start()
    {
        table = (ArosTable)GameObject.Find("ArosTable").GetComponent(typeof(ArosTable));
        thisPlayer = (ArosPlayer)GetComponent(typeof(ArosPlayer));
        playerLine = (byte)thisPlayer.GetPlayerNumber();
    }

    private void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime > frecuency)
        {
            MakeThrow();
            currentTime = 0;
        }
    }

    private void MakeThrow()
    {
        byte strenghIndex = (byte)Mathf.RoundToInt(Random.value * 3);

        // The bottle checked is band*4 + (playerLine-1)%4; for example, player 2 in band 3 checks
        // bottle 13.
        if (table.IsMoving(strenghIndex * 4 + ((playerLine - 1) % 4))) return;

        // Band 0 reads strenghValues[7] - 10 = 572 and band 3 reads 400 - 10 = 390; accuracy then
        // adds up to 10 more.
        float currentValue = (float)(strenghValues[7 - strenghIndex] - 10);
        currentValue += 10 * (accurancy * Random.value);
        thisPlayer.MakeThrow(
            currentValue,
            40 * ((2.2f * accurancy * Random.value) / 2.2f));
    }

    public void setValues(float frec, float acc)
    {
        frecuency = frec;
        accurancy = acc;
    }
}
