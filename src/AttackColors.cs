using FluffyUnderware.Curvy;

/// <summary>
/// 攻击道具类型
/// </summary>
public enum AttackColors
{
    /// <summary>
    /// No explicit values are set, so Red is 0, Yellow is 1 and Blue is 2; inserting a member
    /// shifts the ones after it.
    /// </summary>
    Red, Yellow,Blue
}
