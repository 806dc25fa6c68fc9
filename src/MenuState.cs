/*
 * Enumerates five menu states, from PlayNow at 0 to InGame at 4.
 */
using UnityEngine;

public enum MenuState
{
    PlayNow,
    CarSelect,
    ChapterSelect,
    EndlessMode,
    InGame
}
