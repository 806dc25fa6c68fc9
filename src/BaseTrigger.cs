/*
 * Holds a single TriggerType value on a GameObject, set in the Inspector.
 */
using UnityEngine;

public class BaseTrigger : MonoBehaviour 
{
	public TriggerType triggerType;
}
