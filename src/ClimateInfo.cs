/*
 * A serializable climate entry; ApplicationController keeps a list of them.
 */
using System;

[Serializable]
public class ClimateInfo
{
	public string climateName;
}
