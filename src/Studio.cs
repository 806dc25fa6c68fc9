/*
 * Shows one car prefab at a time under the object named carPos and saves a PNG of the main
 * camera's view. Right Arrow moves to the next car, and Space captures at twice the screen size
 * into a file named after the current car.
 */
using UnityEngine;
using System.IO;

public class Studio : MonoBehaviour
{
    public string[] cars;
    public int current;

    GameObject carGO;

    bool takeScreen;

    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            takeScreenShot();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            // Wraps around: with 3 cars, index 2 goes back to 0.
            current = (current + 1) % cars.Length;
            show();
        }
    }
    void OnPostRender()
    {
        if (takeScreen)
        {
            takeScreen = false;
            takeScreenShot();
        }
    }
    void show()
    {
        if (carGO != null)
        {
            // The previous car is removed so only one is shown at a time.
            Destroy(carGO);
        }
        carGO = Instantiate(Resources.Load("Cars/" + cars[current]) as GameObject);
        carGO.transform.parent = GameObject.Find("carPos").transform;
        carGO.transform.localPosition = Vector3.zero;
        carGO.transform.localEulerAngles = Vector3.zero;
    }

    void Start()
    {
        show();
    }
    void takeScreenShot()
    {
        // The camera renders once into a double-size, 8x anti-aliased texture, and the pixels are
        // read from it while it is active. The camera target is cleared before the texture is
        // destroyed.
        RenderTexture renderTexture = new RenderTexture(Screen.width * 2, Screen.height * 2, 32, RenderTextureFormat.ARGB32);
        renderTexture.antiAliasing = 8;
        Camera.main.targetTexture = renderTexture;
        Camera.main.Render();
        RenderTexture.active = renderTexture;

        Texture2D t = new Texture2D(Screen.width * 2, Screen.height * 2, TextureFormat.ARGB32, false);
        t.ReadPixels(new Rect(0, 0, Screen.width * 2, Screen.height * 2), 0, 0, false);
        t.Apply();

        RenderTexture.active = null;
        Camera.main.targetTexture = null;

        Destroy(renderTexture);

        byte[] bytes = t.EncodeToPNG();
        Destroy(t);
        // Written to a path relative to the working directory.
        File.WriteAllBytes(cars[current] + ".png", bytes);
    }
}
