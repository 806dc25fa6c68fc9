/*
 * Runs once after each enable, in edit mode as well as play mode: the first Update turns the
 * component off and then walks the hierarchy under changeFontRoot. Every Text found gets newFont
 * and a Normal style, and a running count is logged.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class ChangeFont : MonoBehaviour
{

    public Transform changeFontRoot;
    public Font newFont;
    /// <summary>
    /// Counts every Text changed since the component was created; it is never reset between runs.
    /// </summary>
    int cout;
    void Update()
    {
        // Turning the component off before the walk stops Update from repeating the walk each
        // frame, so it runs again only after it is re-enabled.
        enabled = false;
        changeFont();
    }

    void changeFont()
    {
        findFontText(changeFontRoot);
    }

    void findFontText(Transform trans)
    {
        // With a null root or a null font nothing is changed, and the recursion also stops at this
        // node.
        if (trans == null || newFont == null)
        {
            return;
        }
        Text t = trans.GetComponent<Text>();

        if (t != null)
        {
            t.font = newFont;
            t.fontStyle = FontStyle.Normal;
            cout++;
            Debug.LogError("fuck "+cout);

        }

        // Visits the children depth-first; Transform.GetChild also returns inactive children, so
        // their Text is changed too.
        for (int i = 0, m = trans.childCount; i < m; i++)
        {
            findFontText(trans.GetChild(i));
        }
    }
}
