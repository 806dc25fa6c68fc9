/*
 * Enumerates character types, with None at 0 and four named types after it.
 */
using UnityEngine;

public enum CharacterType
{
   None,Handsome,BareheadedMan, RepariWoman ,HotWoman
};
