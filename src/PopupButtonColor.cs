/*
 * Enumerates two popup button colours: GRAY is 0 and YELLOW is 1.
 */
using UnityEngine;

public enum PopupButtonColor
{
    GRAY,YELLOW
}
