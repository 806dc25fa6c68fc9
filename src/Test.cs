using UnityEngine;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // D2 pads each number to two digits, so this logs "20:15".
        Debug.Log(string.Format("{0:D2}:{1:D2}", 20,15));
    }
}
