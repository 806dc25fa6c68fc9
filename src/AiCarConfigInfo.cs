/*
 * An empty serializable class, kept in lists by CustomPass and ApplicationController.
 */
using System;

[Serializable]
public class AiCarConfigInfo
{
}
