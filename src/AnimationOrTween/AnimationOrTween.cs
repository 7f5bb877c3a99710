/*
 * Four enums name the trigger events, play directions and enable or disable conditions for
 * animation or tween playback. No code here acts on them.
 */
namespace AnimationOrTween {
	public enum Trigger {
		OnClick                     = 0,
		OnHover                     = 1,
		OnPress                     = 2,
		OnHoverTrue                 = 3,
		OnHoverFalse                = 4,
		OnPressTrue                 = 5,
		OnPressFalse                = 6,
		OnActivate                  = 7,
		OnActivateTrue              = 8,
		OnActivateFalse             = 9,
		OnDoubleClick               = 10,
		OnSelect                    = 11,
		OnSelectTrue                = 12,
		OnSelectFalse               = 13,
	}

	/// <summary>
	/// Reverse and Forward are -1 and +1, so the sign of the value gives the direction and Toggle
	/// sits at zero.
	/// </summary>
	public enum Direction {
		Reverse                     = -1,
		Toggle                      = 0,
		Forward                     = 1,
	}

	public enum EnableCondition {
		DoNothing                   = 0,
		EnableThenPlay              = 1,
		IgnoreDisabledState         = 2,
	}

	/// <summary>
	/// The values match Direction: -1 disables after Reverse, +1 disables after Forward, and 0
	/// never disables.
	/// </summary>
	public enum DisableCondition {
		DisableAfterReverse         = -1,
		DoNotDisable                = 0,
		DisableAfterForward         = 1,
	}
}
