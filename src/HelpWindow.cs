/*
 * Shows a paged help window whose pages are UITextures chosen by the current language code. Awake
 * stores the code, loads the matching page set and wires the next and previous buttons. Each
 * button hides the current page, shows the adjacent one and enables or disables the buttons at the
 * ends. Open goes back to the first page, reloads the set and ticks the checkbox, and Close
 * unticks it. HelpSet holds one language's pages and can hide them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpWindow : Window
{
    public List<HelpSet> _helpset;
    public UICommonButton _next;
    public UICommonButton _prev;
    public UICheckbox _check;

    int _index;
    UITexture _current;
    string _code;

    List<UITexture> _helps;

    protected override void Awake()
    {
        base.Awake();
        _code = Localization.Instance.currentLanguageCode;
        SetHelpData();

        // Keep the new language's code; the next Open hides the old page and then picks the page
        // set in the new language.
        Localization.Instance.onChangeLanguage += (language) =>
        {
            _code = Localization.Instance.currentLanguageCode;
        };

        if (_next != null)
        {
            _next.onClick = null;
            _next.onClick += () =>
            {
                // Post-increment hides the old page before the next one shows. For example, with 3
                // pages at index 1, page 1 hides, page 2 shows, and next disables because 3 <= 2 +
                // 1.
                _helps[_index++].gameObject.SetActive(false);
                _current = _helps[_index];
                _current.gameObject.SetActive(true);
                if (_helps.Count <= _index + 1)
                {
                    _next.IsEnabled = false;
                }
                if (_prev != null && !_prev.IsEnabled)
                {
                    _prev.IsEnabled = true;
                }
            };
        }

        if (_prev != null)
        {
            _prev.onClick = null;
            _prev.onClick += () =>
            {
                _helps[_index--].gameObject.SetActive(false);
                _current = _helps[_index];
                _current.gameObject.SetActive(true);
                // Index 0 has no earlier page, so previous disables there.
                if (_index - 1 < 0)
                {
                    _prev.IsEnabled = false;
                }
                if (_next != null && !_next.IsEnabled)
                {
                    _next.IsEnabled = true;
                }
            };
        }
    }

    void HelpWindowEvent(bool _ok)
    {
        if (_ok)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    public override void Open()
    {
        // Hide the page left open last time before resetting, because SetHelpData only hides the
        // sets of other languages.
        if (_index != 0)
        {
            _helps[_index].gameObject.SetActive(false);
            _index = 0;
        }
        // Reload the set, since pages from other languages are hidden here.
        SetHelpData();
        base.Open();

        // The index is 0 at this point, so next enables only when there are two or more pages, and
        // previous always disables.
        if (_helps.Count <= _index + 1)
        {
            _next.IsEnabled = false;
        }
        else
        {
            _next.IsEnabled = true;
        }
        if (_index - 1 < 0)
        {
            _prev.IsEnabled = false;
        }
        else
        {
            _prev.IsEnabled = true;
        }
        if (_helps.Count > 0)
        {
            _helps[_index].gameObject.SetActive(true);
        }
        if (_check != null && !_check.isChecked)
        {
            _check.isChecked = true;
        }
    }

    public override void Close()
    {
        base.Close();
        if (_check != null && _check.isChecked)
        {
            _check.isChecked = false;
        }
    }

    void SetHelpData()
    {
        // Pages of every non-matching language are hidden along the way. If several sets share the
        // code, the last one wins. With no match or an empty code, the first set is used, so
        // _helpset needs at least one entry.
        _helps = null;
        foreach (HelpSet help in _helpset)
        {
            if (!string.IsNullOrEmpty(_code) && _code.Equals(help._code))
            {
                _helps = help._helps;
            }
            else
            {
                help.CloseHelpTexture();
            }
        }
        if (_helps == null)
        {
            _helps = _helpset[0]._helps;
        }
    }
}

[Serializable]
public class HelpSet
{
    public string _code;
    public List<UITexture> _helps;

    public void CloseHelpTexture()
    {
        foreach (UITexture help in _helps)
        {
            help.gameObject.SetActive(false);
        }
    }
}
