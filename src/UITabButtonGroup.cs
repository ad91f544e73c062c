/*
 * Keeps one selected tab among tabList. Selecting a tab deselects the previous tab and closes its
 * window, marks the new tab Selected1, reports its index through onTab and opens its target
 * window. Refresh links every tab to this group, deselects them all, and reselects defaultTabIndex
 * when it is in range; otherwise it resets defaultTabIndex to -1 and clears the current tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class UITabButtonGroup : MonoBehaviour
{	
	public List<UITabButton2> tabList;

	[SerializeField]
	[HideInInspector]
	private UITabButton2 _currentTab;

	public Action<int> onTab;
	public int defaultTabIndex = -1;

	protected void Awake()
	{
		if( Application.isPlaying)
		Refresh();
	}

	public void Refresh()
	{
		foreach( UITabButton2 tab in tabList )
		{
			tab.tabGroup = this;
			Untab(tab);
		}

		if( defaultTabIndex > -1 && defaultTabIndex < tabList.Count )
		{
			if (_currentTab == null)
			{
				Tab( defaultTabIndex);
			}
			else if (tabList[defaultTabIndex] != _currentTab)
			{
				Tab( defaultTabIndex);
			}
			else
			{
				Tab (_currentTab);
			}
		}
		else
		{
			defaultTabIndex = -1;
			_currentTab = null;
		}
	}

	public void RefreshTab ()
	{
		if (_currentTab == null)
		{
			return;
		}

		Tab (_currentTab);
	}
	
	public void Tab (int idx)
	{
		Tab (tabList[idx]);
	}
	
	public void Tab (UITabButton2 tab)
	{
		// Reselecting the current tab while it is already Selected1 does nothing unless its window
		// exists and is closed. In that case the full path runs and reopens the window.
		if(tab == _currentTab && tab.SelectedState == SelectedState.Selected1)
		{
			if (_currentTab.targetWindow == null)
			{
				return;
			}

			if (_currentTab.targetWindow.IsOpened)
			{
				return;
			}
		}
		
		if( _currentTab != null )
		{
			Untab(_currentTab);
		}

		tab.SelectedState = SelectedState.Selected1;
		_currentTab = tab;
		
		if( onTab != null )
		onTab(tabList.IndexOf(tab));
		
		if ( tab.targetWindow != null )
		{
			if( !tab.targetWindow.gameObject.activeSelf )
			{
				tab.targetWindow.gameObject.SetActive(true);
			}
				tab.targetWindow.Open();
		}
	}
	
	public void Untab (int idx)
	{
		Untab(tabList[idx]);
	}
	
	public void Untab (UITabButton2 tab)
	{
		tab.SelectedState = SelectedState.Deselected;
		
		if( tab.targetWindow != null )
		{
			tab.targetWindow.Close();
		}
	}
	
	public int GetCurrentTabIndex()
	{
		return tabList.IndexOf(_currentTab);
	}
	
	public UITabButton2 GetCurrentTab()
	{
		return _currentTab;
	}
}
