/*
 * Enumerates task kinds, with allComplete last at value 5.
 */
using UnityEngine;

public enum TaskType
{
    Chapter, UpgradeCar, RepairCar, Overtake, ColorChange,
    allComplete
}
