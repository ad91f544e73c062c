/*
 * Declares enums for playback direction, disable and enable conditions, and input triggers, shared
 * by the AnimationOrTween code.
 */
using UnityEngine;

namespace AnimationOrTween {
	public enum Direction {
		Reverse = -1,
		Toggle	= 0,
		Forward = 1,
	}
}

namespace AnimationOrTween {
	public enum DisableCondition {
		/// <summary>
		/// The signs match Direction: -1 goes with Reverse and 1 with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

namespace AnimationOrTween {
	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}

namespace AnimationOrTween {
	public enum Trigger {
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
