/*
 * Sizes a zone mesh and reports when the player car's rectangle enters or leaves it. changeSize
 * stretches chosen vertices and UVs of this object's mesh to the new length and rebuilds the x–z
 * rectangle. Update compares that rectangle each frame with CarController's rect and calls the
 * enter or exit callback once per crossing, tracked by wasColliding. carController is set in
 * changeSize, so that method must run before Update unless the field is assigned in the inspector.
 */
using UnityEngine;
using System.Collections;

public class ExtraTime : MonoBehaviour
{

    public CarController carController;
    public Rect rect;

    ArrayList farEndVertices;
    float halfWidth;
    ArrayList nearEndVertices;
    [Range(0f, 100f)]
    public float length = 10f;

    bool wasColliding;
    ArrayList yEndUVS;

    /// <summary>
    /// Vertices 2, 3, 10 and 11 are the near end, 6 and 7 the far end, and 2 and 3 also have their
    /// UV v scaled.
    /// </summary>
    public ExtraTime()
    {
        nearEndVertices = new ArrayList();
        nearEndVertices.Add(2);
        nearEndVertices.Add(3);
        nearEndVertices.Add(10);
        nearEndVertices.Add(11);
        farEndVertices = new ArrayList();
        farEndVertices.Add(6);
        farEndVertices.Add(7);
        yEndUVS = new ArrayList();
        yEndUVS.Add(2);
        yEndUVS.Add(3);
        halfWidth = 1.5f + 0.09f;
    }

    public void changeSize(float newLength)
    {
        length = newLength;
        carController = CarController.instance;

        // .mesh gives this renderer its own instance, so resizing does not change the shared mesh
        // asset.
        Mesh m = gameObject.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = m.vertices;
        Vector2[] uvs = m.uv;
        for (int i = 0; i < vertices.Length; i++)
        {
            if (nearEndVertices.IndexOf(i) >= 0)
            {
                // Example: length 10 puts the near-end vertices at z 10 and the far end at 10.4,
                // and UV v at vertices 2 and 3 becomes 2.5.
                vertices[i].z = length;
            }
            if (farEndVertices.IndexOf(i) >= 0)
            {
                vertices[i].z = length + 0.4f;
            }
            if (yEndUVS.IndexOf(i) >= 0)
            {
                uvs[i].y = 0.25f * length;
            }
        }
        m.vertices = vertices;
        m.uv = uvs;

        m.RecalculateBounds();

        // The rectangle starts at the object's z, spans length forward and is 2 × halfWidth wide,
        // centred on x; it stays fixed until changeSize runs again.
        rect = new Rect(transform.position.x - halfWidth, transform.position.z, halfWidth * 2, length);
    }

    void Start()
    {
    }

    void Update()
    {
        if (rect.Overlaps(carController.rect))
        {
            if (!wasColliding)
            {
                wasColliding = true;
                carController.ExtraTimeColliderEnter();
            }
        }
        else if (wasColliding)
        {
            wasColliding = false;
            carController.ExtraTimeColliderExit();
        }
    }
}
