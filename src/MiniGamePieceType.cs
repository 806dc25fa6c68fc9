/*
 * Enumerates four mini-game pieces: COIN, TICKET, CAR and TIRE, valued 0 to 3.
 */
using UnityEngine;

public enum MiniGamePieceType
{
    COIN,
    TICKET,
    CAR,
    TIRE
}
