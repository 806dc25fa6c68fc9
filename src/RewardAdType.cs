/*
 * Reward video kinds; Revive has the explicit value 1.
 */
using UnityEngine;

public enum RewardAdType
{
    Revive = 1
}
