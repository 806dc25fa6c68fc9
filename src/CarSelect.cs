/*
 * Holds car prefab lists; Instance finds the component on the object named
 * "ApplicationController_large" the first time it is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarSelect : MonoBehaviour
{
	public GameObject[] CarPrefab;

	public static CarSelect _instance;

	public List<GameObject> CarPrefabMainView = new List<GameObject>();

	public static CarSelect Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.Find("ApplicationController_large").GetComponent<CarSelect>();
			}
			return _instance;
		}
	}
}
