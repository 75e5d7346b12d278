/*
 * Helpers for axis masks and snap-unit scale factors.
 */
using UnityEngine;

namespace ProGrids
{
	/**
	 * Enum class provides some utilities for dealing with axis enumerations.
	 */
	public static class pg_Enum
	{
		/// <summary>
		/// Zeroes the component along the given axis, treating negative axes like positive ones, so
		/// (2,3,4) with Y gives (2,0,4); other axis values return v unchanged.
		/// </summary>
		public static Vector3 InverseAxisMask(Vector3 v, Axis axis)
		{
			switch(axis)
			{
			case Axis.X:
			case Axis.NegX:	return Vector3.Scale(v, new Vector3(0, 1, 1));
			case Axis.Y:
			case Axis.NegY:	return Vector3.Scale(v, new Vector3(1, 0, 1));
			case Axis.Z:
			case Axis.NegZ:	return Vector3.Scale(v, new Vector3(1, 1, 0));
			}

			return v;
		}

		/// <summary>
		/// Keeps only the given axis component, so (2,3,4) with NegZ gives (0,0,4).
		/// </summary>
		public static Vector3 AxisMask(Vector3 v, Axis axis)
		{
			switch(axis)
			{
			case Axis.X:
			case Axis.NegX:	return Vector3.Scale(v, new Vector3(1, 0, 0));
			case Axis.Y:
			case Axis.NegY:	return Vector3.Scale(v, new Vector3(0, 1, 0));
			case Axis.Z:
			case Axis.NegZ:	return Vector3.Scale(v, new Vector3(0, 0, 1));
			}

			return v;
		}

		/// <summary>
		/// Returns the world-space scale of a snap unit with Meter as 1; unlisted units fall back
		/// to 1.
		/// </summary>
		public static float SnapUnitValue(SnapUnit su)
		{
			switch(su)
			{
				case SnapUnit.Meter:		return 1f;
				case SnapUnit.Centimeter:	return 0.01f;
				case SnapUnit.Millimeter:	return 0.001f;
				case SnapUnit.Inch:			return 0.025399987f;
				case SnapUnit.Foot:			return .3048f;
				case SnapUnit.Yard:			return 0.9144f;
				case SnapUnit.Parsec:		return 5.00f;
				default:					return 1f;
			}
		}
	}
}
