/*
 * Provides static helpers shared across the game. They parent a fresh prefab instance, rate the
 * device into a quality tier, hash text to MD5 hex, read Unix time and return fixed defaults. None
 * of them keeps state between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Utilities {

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = MonoBehaviour.Instantiate(prefab);
        // With a null parent, the instance stays at the scene root with the prefab's own
        // transform. Only the root object takes the parent's layer, not its children.
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform);
            t.localScale = Vector3.one;
            t.localPosition = Vector3.zero;

            go.layer = parent.layer;
        }
        return go;
    }

    public static int calculateDeviceQualityLevel()
    {
        int totalScore = 0;
        if (SystemInfo.processorCount >= 4)
            totalScore++;
        if (SystemInfo.graphicsShaderLevel >= 30)
            totalScore++;
        if (SystemInfo.graphicsMemorySize > 256)
            totalScore++;
        if (Screen.width >= 1280)
            totalScore++;
        if (Screen.width >= 1920)
            totalScore++;
        if (SystemInfo.systemMemorySize > 512)
            totalScore++;
        if (SystemInfo.systemMemorySize > 1024)
            totalScore++;
        // Seven checks give 0 to 7 points, where 6 or more is tier 2, 3 to 5 is tier 1 and
        // anything lower is 0; for example, a 1920-wide screen earns both width points.
        if (totalScore > 5)
            return 2;
        if (totalScore > 2)
            return 1;
        return 0;
    }

    /// <summary>
    /// 32位MD5加密
    /// </summary>
    public static string md5(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the 16-byte hash already fills all 32
            // characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    public static int currentTimestamp
    {
        get
        {
            // Unix seconds, counted in UTC whatever the device's time zone.
            TimeSpan timeSpan = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
            return (int)timeSpan.TotalSeconds;
        }
    }

    public static ControlMode defaultControlMode
    {
        get
        {
            return ControlMode.GYRO;
        }
    }

    public static string UUID
    {
        get
        {
            return "com.bribero.racing";
        }
    }
}
