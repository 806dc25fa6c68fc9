/*
 * A serializable holder for a list of SectionConfig entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ChapterConfig
{
	public List<SectionConfig> sectionList;
}
