using UnityEngine;

// The upgraded stats of a CarData read once at race start, so the race does not read player preferences every frame.
public class CachedCarData
{
	public float upgradedMaxSpeed;

	public float upgradedHandling;

	public float upgradedBraking;

	public float upgradedAcceleration;

	public float baseFuel;

	public float baseFuelConsumption;

	public CachedCarData(CarData carData)
	{
		upgradedMaxSpeed = carData.upgradedMaxSpeed;
		upgradedHandling = carData.upgradedHandling;
		upgradedBraking = carData.upgradedBraking;
		upgradedAcceleration = carData.upgradedAcceleration;
		baseFuel = carData.baseFuel;
		baseFuelConsumption = carData.baseFuelConsumption;
	}
}
