/*
 * Declares an Axis enumeration with a None value, and a SnapUnit enumeration listing length units
 * for snapping.
 */
using UnityEngine;

namespace ProGrids
{
    public enum Axis
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4,
        NegX = 8,
        NegY = 22,
        NegZ = 50
    }

    public enum SnapUnit
    {
        Meter,
        Centimeter,
        Millimeter,
        Inch,
        Foot,
        Yard,
        Parsec
    }
}
