/*
 * The starter-pack offer's saved time stamp and whether it has been bought.
 */
using System;

public class StarterPackData
{
	public DateTime StarterPackTimerStamp;
	public bool isBought;
}
