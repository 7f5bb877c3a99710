/*
 * Global enums for spline settings: clamping, interpolation, orientation, swirl, gizmo flags and
 * how the initial up vector is chosen.
 */
using System;


using UnityEngine;

public enum CurvyClamping
{
	Clamp,
	Loop,
	PingPong
}

public enum CurvyInterpolation
{
	Linear,
	CatmulRom, 
	TCB,
	Bezier
}

public enum CurvyOrientation
{
	None,
	Tangent,
	ControlPoints
}

public enum CurvyOrientationSwirl
{
    None,
    Segment,
    Spline
}

/// <summary>
/// Each flag has its own bit starting at 1&lt;&lt;1, so no flag uses bit 0, and All sets all 16 low
/// bits.
/// </summary>
[Flags]
public enum CurvySplineGizmos
{
    None=0,
    Curve=1<<1,
    Approximation=1<<2,
    Tangents=1<<3,
    Orientation=1<<4,
    Labels=1<<5,
    UserValues=1<<6,
    Network=1<<7,
    All=ushort.MaxValue
}

public enum CurvyInitialUpDefinition
{
	ControlPoint,
	MinAxis
}
