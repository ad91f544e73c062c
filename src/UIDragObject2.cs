using UnityEngine;

/// <summary>
/// Drags a window by the widget it sits on (a collider gets NGUI's OnDrag). The pointer's
/// movement in screen pixels moves the target by as many scene units; with restrictPanel set, the
/// target is pushed back inside that panel's area after each move.
/// </summary>
public class UIDragObject2 : MonoBehaviour
{
	public Transform target;
	public UIPanel restrictPanel;

	void OnDrag(Vector2 delta)
	{
		if (!enabled || target == null)
		{
			return;
		}

		Vector3 move = delta / ScreenResolution.HeightScale;
		target.localPosition += move;

		if (restrictPanel != null)
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(restrictPanel.cachedTransform, target);
			Vector3 offset = restrictPanel.CalculateConstrainOffset(bounds.min, bounds.max);
			target.localPosition += offset;
		}
	}
}
