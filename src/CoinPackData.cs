/*
 * An empty serializable class, with no fields or methods.
 */
using System;

[Serializable]
public class CoinPackData
{
}
