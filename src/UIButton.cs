using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	/// <summary>
	/// Whether the button is currently enabled.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// A button without a collider counts as disabled.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;

			// Colour is updated only when the state actually changes.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the button's color.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			if (immediate)
			{
				// Immediate mode snaps straight to the target colour and stops the tween.
				tc.color = c;
				tc.enabled = false;
			}
		}
	}


	protected override void OnEnable ()
	{
		// A disabled button skips the base enable logic and shows its disabled colour at once.
		if (isEnabled)
		{
			base.OnEnable();
		}
		else
		{
			UpdateColor(false, true);
		}
	}

	/// <summary>
	/// When the mouse hovers over the UI button, the "hover" sprite is activated.
	/// When the mouse gets unhovered, the "hover" sprite is immediately deactivated.
	/// Hover event prapogates recursively, so it's enough to place this button on the parent.
	/// </summary>

	protected override void OnHover (bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	/// <summary>
	/// When the pressure is active, the "pressed" sprite is activated. When the pressure is
	/// released, the "normal" sprite becomes active again if the mouse is still hovering on the
	/// UI button.
	/// Pressed event prapogates recursively, so it's enough to place this button on the parent.
	/// </summary>

	protected override void OnPress (bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}
}
