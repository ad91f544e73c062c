/*
 * Binds the hotkey toggle and the grid interval and colour popups to stored configuration values.
 * Each control writes its value back to Configuration when changed, and grid changes are also
 * applied to the ViewGrid on the 3D camera.
 */
using System;
using UnityEngine;

public class UISettingWindow : Window
{
    public UIToggleButton hotkeys;
    public UIToggleButton update;
    public UIPopupList gridInterval;
    public UIPopupList gridColor;

    private static Action<bool> di;

    protected override void Awake()
    {
        base.Awake();

        if (hotkeys != null)
        {
            // The assignment replaces any earlier handlers with UIShortcutLabel.SetActive, then
            // the save handler is added, so both run on each toggle.
            hotkeys.onCheck = UIShortcutLabel.SetActive;
            hotkeys.onCheck += (isChecked) =>
            {
                Configuration.SetValue("hotkeys", isChecked.ToString());
            };
            hotkeys.IsChecked = Configuration.GetBool("hotkeys");
        }

        if (gridInterval != null)
        {
            InitPopupList(gridInterval, ViewGrid.Interval);
            gridInterval.onSelectionChange += IntervalChanged;
            // The stored value is applied after subscribing, so IntervalChanged runs once at
            // startup, sets the grid and writes it back.
            gridInterval.selection = Configuration.GetValue("grid_interval");
        }
        if (gridColor != null)
        {
            InitPopupList(gridColor, ViewGrid.GridColor);
            gridColor.onSelectionChange += GridColorChanged;
            gridColor.selection = Configuration.GetValue("grid_color");
        }
    }
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected void IntervalChanged(string interval)
    {
        Debug.Log("Change interval : " + interval);
        Configuration.SetValue("grid_interval", interval);
        Root3D.Instance.camera3D.GetComponent<ViewGrid>().SetGridInterval(interval);
    }
    protected void GridColorChanged(string color)
    {
        Debug.Log("Change color : " + color);
        Configuration.SetValue("grid_color", color);
        Root3D.Instance.camera3D.GetComponent<ViewGrid>().SetGridColor(color);
    }

    /// <summary>
    /// Replaces the popup's items with the given values, in order; a null list is ignored.
    /// </summary>
    private void InitPopupList(UIPopupList p_list, string[] values)
    {
        if (p_list != null)
        {
            p_list.items.Clear();
            foreach (string value in values)
            {
                p_list.items.Add(value);
            }
        }
    }
}
