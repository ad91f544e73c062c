/*
 * Sends tooltipText to UITooltip when a tooltip event says show; otherwise it passes null text.
 */
using UnityEngine;

public class TooltipComponent : MonoBehaviour {
	public string tooltipText;

	protected void OnTooltip(bool show){
		if(show)
			UITooltip.ShowText(gameObject, tooltipText);
		else
			UITooltip.ShowText(gameObject, null);
	}
}
