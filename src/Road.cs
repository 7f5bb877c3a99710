/*
 * A lane-tagged road piece that caches its CurvySpline in Awake; Platform sets its owning
 * platform.
 */
using UnityEngine;

public class Road : MonoBehaviour 
{
    public CurvySpline spline { get; private set; }
    public Platform    platform { get; set; }
    public LanePositions      lanePosition;

    private void Awake()
    {
        spline = transform.GetComponent<CurvySpline>();
    }
}
