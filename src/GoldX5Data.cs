/*
 * Holds the state of a timed gold multiplier bought with diamonds. AddTime adds one time period to
 * the remaining cooldown and activates it; Reset clears both.
 */
using UnityEngine;
using UnityEngine.Events;

public class GoldX5Data 
{
	public GoldX5Data(int diamondCost, int time, bool isX5Active, int currentCoolDown)
	{
		this.diamondCost = diamondCost;
		this.time = time;
		this.isX5Active = isX5Active;
		this.currentCoolDown = currentCoolDown;
	}

	public void AddTime()
	{
		// The time is added, not assigned, so two calls with time 60 from zero leave 120.
		currentCoolDown += time;
		isX5Active = true;
	}

	public void Reset()
	{
		currentCoolDown = 0;
		isX5Active = false;
	}

	public int diamondCost;
	public int time;
	public bool isX5Active;
	public float currentCoolDown;
}
