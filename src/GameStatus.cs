/*
 * Enumerates seven game states, from MENU at 0 to NONE at 6.
 */
using UnityEngine;

public enum GameStatus
{
    MENU,
    PAUSED,
    INGAME,
    STARTING,
    GAMEOVER,
    Revive,
    NONE
}
