using UnityEngine;
using System.Collections;

/// <summary>
/// Each index in slots must match the same index in slotFull, so both arrays need the same length.
/// </summary>
public class GallinasEgg : MonoBehaviour 
{	//Array of chickens positions
    public GameObject[] slots;
    //Bool which tell us what slots are free
    public bool[] slotFull;
    //Temperature at which the egg hatches
    public float maxTemperature = 100f;
    //Max time to hatch a chicken
    float maxGameTimeToFinish = 90f;
    //Constant for addition temperature modification
    float additionConstantModifier = 0.2f;
    //How often the addition per second is calculated
    float calculationTime = 0.1f;
    //How often the temperature is updated
    float updateTime = 1f;
    //Current temperature / time
    float curAdditionPerSecond;
    //Egg mesh, to change it color
    public GameObject eggBase;
    //Current egg temperature
    [HideInInspector]
    public float curTemperature;
    //Check if the egg it's ready to start
    [HideInInspector]
    public bool inGame;
    //Particle System which indicates if we're heating
    public ParticleEmitter mySteamParticles;
    //Read by the CPU players (GallinasCPUPlayer)
    [HideInInspector]
    public bool holdingChicken;
    [HideInInspector]
    public GameObject target;

    //Function to release a chicken slot
    public void DoReleaseSlot(int slotNumber)
    {
        // An index outside slotFull throws here.
        if(slotFull[slotNumber])
        {
            slotFull[slotNumber] = false;
        }
    }

    //Function to get a free chicken slot
    public Transform DoGetAFreeSlot(GallinasChicken chickenScript)
    {
        for(int count = 0; count < slotFull.Length; count++)
        {
            if(!slotFull[count])
            {
				// The lowest free index is taken and claimed here. It stays full until
				// DoReleaseSlot is called with mySlot.
				slotFull[count] = true;
                chickenScript.mySlot = count;
                return slots[count].transform;
            }
        }

        // Null means every slot is already taken.
        return null;
    }

    //Coroutine which each second it's updating the temperature
    public IEnumerator DoUpdateTemperatures()
    {	
		yield return new WaitForSeconds(updateTime);

        // When inGame is false the chain of restarts ends, and curTemperature keeps its last
        // value.
        if(inGame)
        {
            //Add temperature on x update time
            float curTemperatureSecures = curTemperature + curAdditionPerSecond;

            //Activate heat particles
            if(curAdditionPerSecond > 0)
            {
                mySteamParticles.emit = true;
            }
            else
            {
                mySteamParticles.emit = false;
            }

            //Update cur temperature value
            curTemperature = (curTemperatureSecures > 100f)? 100f: curTemperatureSecures;

            //Update color when each time a temperature updates
            eggBase.renderer.material.color = new Color(eggBase.renderer.material.color.r, 1 - (curTemperature / 100f), 1 - (curTemperature / 100f), eggBase.renderer.material.color.a);

            //Iterate
            StartCoroutine(DoUpdateTemperatures());
        }
    }

    //Calculate the temperature addition
    public IEnumerator DoCalculateAdditionPerSecond()
    {	
		// The wait comes before the check, so one last pass still runs after inGame turns false.
		yield return new WaitForSeconds(calculationTime);

        //Product obtained each time updateTime is called 
        float additionProduct = (maxTemperature / maxGameTimeToFinish);
        // This stays 0 when no slot is full, so the egg stops heating and holdingChicken becomes
        // false.
        float additionPerSecond = 0;

        //Go through all boolean array slot asking if a chicken its in
        //Modify the product temperature in curs additionProduct variable
        for (int count = 0; count < slotFull.Length; count++)
        {
            if(slotFull[count])
            {
                // Each extra chicken adds 20% of the running rate. With 100/90 ≈ 1.11 per update,
                // one chicken gives 1.11, two give 1.33 and three give 1.60.
                additionPerSecond = additionProduct + (additionPerSecond * additionConstantModifier);
                additionProduct = additionPerSecond;
            }
        }

        //Update temperature addition per second
        curAdditionPerSecond = additionPerSecond;
        //The egg holds a chicken while a slot is full
        holdingChicken = additionPerSecond > 0;
        //Iterate
        if(inGame) StartCoroutine(DoCalculateAdditionPerSecond());
    }
}
