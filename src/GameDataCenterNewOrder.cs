/*
 * Keeps one instance alive across scenes to hold the charge list, and any later copy removes
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataCenterNewOrder : MonoBehaviour {
	public List<ChargeData_order> Game_Charge;
    
	
	public static GameDataCenterNewOrder Instance;
	
	void Awake()
	{
		
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			// Only this component is destroyed, not its GameObject.
			DestroyImmediate(this);
		}
	}
}
