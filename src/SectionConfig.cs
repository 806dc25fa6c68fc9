using System;
using System.Collections.Generic;

/// <summary>
/// One section of chapters. unlockStar counts the stars of all sections; coins and diamonds are
/// paid once every star of this section is earned.
/// </summary>
[Serializable]
public class SectionConfig
{
	public List<CustomPass> chapterList;
	public int unlockStar;
	public int coins;
	public int diamonds;
}
