/*
 * Subclass of GUIMainBase whose awake and UI-loading hooks are both left empty.
 */
using UnityEngine;

public class GUIMainTest : GUIMainBase
{
    protected override void OnAwakeEvent()
    {
    }

    protected override void OnLoadUI()
    {
    }
}
