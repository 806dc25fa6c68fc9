/*
 * Serializable starter pack record; it declares no fields.
 */
using System;

[Serializable]
public class StarterPackData
{
}
