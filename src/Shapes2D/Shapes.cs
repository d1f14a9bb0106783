/*
 * Declares enumerations for shape kind, polygon preset, fill style, and gradient shape and axis;
 * they are plain named constants with no logic.
 */
using UnityEngine;

namespace Shapes2D
{
	public enum ShapeType
	{
		Ellipse,
		Polygon,
		Rectangle,
		Triangle,
		Path,
	}

	public enum PolygonPreset
	{
		/// <summary>
		/// Custom is value zero, so an unset PolygonPreset reads as Custom.
		/// </summary>
		Custom,
		Triangle,
		Diamond,
		Pentagon,
		Hexagon,
		Heptagon,
		Octagon,
		Nonagon,
		Decagon,
		Hendecagon,
		Dodecagon,
		Star,
		Arrow,
	}

	public enum FillType
	{
		None,
		MatchOutlineColor,
		SolidColor,
		Gradient,
		Grid,
		CheckerBoard,
		Stripes,
		Texture,
	}

	public enum GradientType
	{
		Linear,
		Cylindrical,
		Radial,
	}

	public enum GradientAxis
	{
		Horizontal,
		Vertical,
	}
}
