/*
 * Manager base class; shown subclasses set IsLoadComplete once Start finishes.
 */
using UnityEngine;

public abstract class IManager : MonoBehaviour
{
    public bool IsLoadComplete { get; set; }
}
