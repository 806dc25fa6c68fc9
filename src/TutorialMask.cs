/*
 * Draws a tutorial spotlight by moving a target image, writing its canvas-space center into the
 * mask material and setting a starting radius in Show. Each Update then eases that radius toward
 * the requested diameter, with the material's _Center and _Silder values as the shared state. A
 * sibling object named Hand follows the target, and Hide turns both objects off again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMask : MonoBehaviour {
    private static TutorialMask _instance;
    public static TutorialMask instance {
        get {
            // The object is looked up once by scene path and cached. Which path is used depends on
            // whether StoryLineController reports being in game, so the first access decides which
            // copy is used.
            if (_instance == null) {
                if (!StoryLineController.instance.inGame) {
                    _instance = GameObject.Find ("UI").transform.Find ("MENU").Find ("GameTutorialContainer").Find ("TutorialMask").GetComponent<TutorialMask> ();
                } else {
                    _instance = GameObject.Find ("UI").transform.Find ("GameTutorialContainer").Find ("TutorialMask").GetComponent<TutorialMask> ();
                }
            }
            return _instance;
        }
    }

    public Image target;
    public Vector4 center;
    public Material material;
    public Vector3[] corners = new Vector3[4];
    public float diameter;
    public float current;
    public Image HandClick;

    public void Show (Image t, float d, Transform pos = null) {
        diameter = d;

        if (pos == null) {
            target.transform.position = t.transform.position;
        } else {
            target.transform.position = pos.position;
        }

        Canvas canvas = GameObject.FindObjectOfType <Canvas> ();
        target.rectTransform.GetWorldCorners (corners);
        // Corners run bottom-left, top-left, top-right, bottom-right, so center x lies halfway
        // from corner 0 to corner 3 and center y halfway from corner 0 to corner 1; for example, x
        // values of 100 and 300 give 200.
        float worldCenterX = corners [0].x + (corners [3].x - corners [0].x) / 2;
        float worldCenterY = corners [0].y + (corners [1].y - corners [0].y) / 2;

        Vector3 screenCenter = new Vector3 (worldCenterX, worldCenterY, 0f);
        Vector2 locationInCanvas = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.transform as RectTransform, screenCenter, canvas.GetComponent<Camera> (), out locationInCanvas);

        screenCenter = new Vector4 (locationInCanvas.x, locationInCanvas.y, 0, 0);
        material = GetComponent<Image> ().material;
        material.SetVector ("_Center", screenCenter);

        (canvas.transform as RectTransform).GetWorldCorners (corners);
        // The starting radius is the largest distance from the center to any canvas corner, so the
        // hole first spans the canvas before shrinking. That maximum also includes whatever
        // current held before this call.
        for (int i = 0; i < corners.Length; i++) {
            current = Mathf.Max (Vector3.Distance (WorldToCanvasPos (canvas, corners [i]), screenCenter), current);
        }
        material.SetFloat ("_Silder", current);

        gameObject.SetActive (true);
        transform.parent.Find ("Hand").gameObject.SetActive (true);
        transform.parent.Find ("Hand").transform.position = target.transform.position;
    }
    public void Hide () {
        gameObject.SetActive (false);
        transform.parent.Find ("Hand").gameObject.SetActive (false);
    }

    public void Awake () {
    }

    private float radiusVelocity = 0f;
    void Update () {
        center = new Vector4 (target.transform.localPosition.x, target.transform.localPosition.y, 0, 0);
        material.SetVector ("_Center", center);

        // Unscaled time keeps the easing running while Time.timeScale is 0, with 0.3 s smoothing
        // and a speed cap of 2000 units per second.
        float nextRadius = Mathf.SmoothDamp (current, diameter, ref radiusVelocity, 0.3f, 2000, Time.unscaledDeltaTime);
        if (!Mathf.Approximately (nextRadius, current)) {
            current = nextRadius;

            material.SetFloat ("_Silder", current);
        }
    }

    private Vector2 WorldToCanvasPos (Canvas canvas, Vector3 world) {
        Vector2 locationInCanvas = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.transform as RectTransform, world, canvas.GetComponent<Camera> (), out locationInCanvas);
        return locationInCanvas;
    }

}
