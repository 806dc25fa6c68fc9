/*
 * Holds the settings enums for a layout: the layout type, a nine-point anchor, the column or row
 * limits for compact and grid layouts, the horizontal and vertical alignment of children, and how
 * children are sized.
 */
using System;

namespace EasyLayout
{
	[Flags]
	public enum LayoutTypes
	{
		Compact = 0,
		Grid = 1,
	}

	[Flags]
	public enum Anchors
	{
		/// <summary>
		/// The anchors are numbered row by row, so value / 3 is the row and value % 3 the column;
		/// for example, MiddleRight = 5 gives row 1, column 2.
		/// </summary>
		UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
		MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
		LowerLeft = 6, LowerCenter = 7, LowerRight = 8,
	}

	public enum CompactConstraints
	{
		Flexible,
		MaxColumnCount,
		MaxRowCount,
	}

	public enum GridConstraints
	{
		/// <summary>
		/// Flexible is 0, FixedColumnCount is 1 and FixedRowCount is 2.
		/// </summary>
		Flexible, FixedColumnCount, FixedRowCount,
	}

	//where to place each child
	[Flags]
	public enum HorizontalAligns //xOffset
	{
		/// <summary>
		/// The values run 0 to 2, in the same order as the columns of Anchors.
		/// </summary>
		Left, Center, Right,
	}

	[Flags]
	public enum InnerAligns //yOffset
	{
		Top, Middle, Bottom,
	}

	//how to size children
	[Flags]
	public enum ChildrenSize
	{
		/// <summary>
		/// Each sizing mode is an explicit value from 0x0 to 0x4.
		/// </summary>
		DoNothing = 0x0,
		SetPreferred = 0x1,
		SetMaxFromPreferred = 0x2,
		FitContainer = 0x3,
		ShrinkOnOverflow = 0x4,
	}
}
