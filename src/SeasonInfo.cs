/*
 * Serializable season record holding only the season's name.
 */
using System;

[Serializable]
public class SeasonInfo
{
	public string seasonName;
}
