/*
 * Declares an empty MonoBehaviour, and at most one can be added to each GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    public class UGUIEx : MonoBehaviour
    {

    }
}
