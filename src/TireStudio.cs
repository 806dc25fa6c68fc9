/*
 * Loads tire models one at a time under the "carPos" object and saves a PNG icon for each. cars
 * holds folder names under Resources/Tires, and current indexes it. Right arrow moves to the next
 * model, wrapping around, and Space renders the main camera into a double-resolution antialiased
 * texture. That image is written to the current model's folder as icon.png.
 */
using System.IO;
using UnityEngine;

public class TireStudio : MonoBehaviour
{

    public string[] cars;
    public int current = 0;
    private GameObject carGO;
    private bool takeScreen;

    //camera
    private void OnPostRender() {
        if (takeScreen) {
            takeScreen = false;
            takeScreenShot();
        }
    }

    private void show() {
        // The previous model is destroyed first, so only one model sits at carPos at a time.
        if (carGO != null) {
            Destroy(carGO);
        }
        carGO = Instantiate(Resources.Load("Tires/" + cars[current] + "/model") as GameObject);
        carGO.transform.parent = GameObject.Find("carPos").transform;
        carGO.transform.localPosition = Vector3.zero;
        carGO.transform.localEulerAngles = Vector3.zero;
    }

    // Start is called before the first frame update
    void Start() {
        show();
    }

    private void takeScreenShot() {
        // Icons use twice the screen size, so a 1280x720 screen gives a 2560x1440 PNG.
        int width = Screen.width * 2;
        int height = Screen.height * 2;

        RenderTexture rt = new RenderTexture(width, height, 32, RenderTextureFormat.ARGB32);
        rt.antiAliasing = 8;
        Camera.main.targetTexture = rt;

        // ReadPixels copies from the active RenderTexture, so rt stays active until the read is
        // done and is then cleared.
        RenderTexture.active = rt;
        Camera.main.Render();

        Texture2D screenShot = new Texture2D(width, height, TextureFormat.ARGB32, false);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        RenderTexture.active = null;
        Camera.main.targetTexture = null;
        Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        // The path is relative to the working directory and overwrites any existing icon for this
        // model.
        File.WriteAllBytes("Assets/Resources/Tires/" + cars[current] + "/icon.png", bytes);
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyUp(KeyCode.Space)) {
            takeScreenShot();
        }

        if (Input.GetKeyUp(KeyCode.RightArrow)) {
            // The modulo wraps the index: with three cars, index 2 goes back to 0.
            current = (current + 1) % cars.Length;
            show();
        }
    }
}
