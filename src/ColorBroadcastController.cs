/*
 * Recolors its own widget, then pushes the same color key to every listed target controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorBroadcastController : ColorController
{
    public List<ColorController> broadcastTargets;

    public override void ForceUpdate()
    {
        base.ForceUpdate();
        foreach (ColorController c in broadcastTargets)
        {
            c.SetColorKey(_colorKey);
        }
    }
}
