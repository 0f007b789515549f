/*
 * Forwards an animation event to the linked farmer's harvesting effect.
 */
using UnityEngine;

public class eFarmerAnimation : MonoBehaviour
{
	public Farmer farmer;

	public void PlayHarvestingEffect()
	{
		farmer.PlayHarvestingEffect();
	}
}
