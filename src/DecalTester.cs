/*
 * At start, loads an image through WWW, waits for it to finish, then sets it as _DecalTex on the
 * current garage car's shared material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecalTester : MonoBehaviour
{
    private IEnumerator setDecal()
    {
        WWW www = new WWW("file://d:\\decal.png");
        yield return www;
        GarageController.instance.currentCar.gameObject.GetComponent<Renderer>().sharedMaterial.SetTexture("_DecalTex", www.texture);
        yield return new WaitForSeconds(1);
    }

    private void Start()
    {
        StartCoroutine(setDecal());
    }
}
