/*
 * An IMGUI dialog for choosing a fixer from the TextAssets under XML/Fixer. A gallery ListView
 * takes the left 70% of the client area; to its right are a preview of the selected fixer, an
 * "Attach Fully" toggle and a series filter panel. Changing the list pick or the filters reloads
 * the selected TextAsset from the item's resource path, and OK is enabled only while a fixer is
 * resolved.
 */
using System;
using UnityEngine;

public class FixerBrowser : DialogBox
{
	public ListView fixers;
	public ItemView fixer;
	public FilterView filters;
	
	private TextAsset _selectedFixer;
	public bool attachFully = true;
	
	protected override void OnInitialized()
	{
		windowTitle = "Select Fixer";
		windowSize = new Vector2(400, 400);

		fixers.viewType = ListView.ViewType.Gallery;
		fixers.sizeItem = new Vector2(60, 60);		
		
		filters.filters = new string[]{"OLLO", "BIOLOID", "STEM", "IDEAS"};
		RefreshFixers();
	}
	
	protected override void OnGUIProcess(Rect rectClient)
	{
		Rect rectFixers = new Rect(
			rectClient.x,
			rectClient.y,
			rectClient.width * 0.7f,
			rectClient.height
			);
		if(fixers.OnGUI(rectFixers) == true)
		{
			RefreshSelectedFixer();
		}
		
		// The preview height follows its width plus 40: for a 400-wide client area the list is 280
		// wide, and the preview is 400 - 290 = 110 wide and 150 high.
		Rect rectFixer = new Rect(
			rectFixers.x + rectFixers.width + 5,
			rectFixers.y,
			rectClient.width - (rectFixers.width + 10),
			rectClient.width - (rectFixers.width + 10) + 40);
		
		fixer.OnGUI(rectFixer);
		
		Rect rectAttach = new Rect(
			rectFixer.x,
			rectFixer.y + rectFixer.height + 5,
			rectFixer.width,
			50);
		
		GUILayout.BeginArea(rectAttach);
		attachFully = GUILayout.Toggle(attachFully, "Attach Fully");
		GUILayout.EndArea();
		
		Rect rectFilter = new Rect(
			rectFixer.x,
			rectClient.y + rectClient.height - 100,
			rectFixer.width,
			100);				
		if(filters.OnGUI(rectFilter) == true)
		{
			fixers.SetFilter(filters.selectedFilters);
			RefreshSelectedFixer();
		}

		if(_selectedFixer == null)
		{
			_guiOKEnable = false;
		}
		else
		{
			_guiOKEnable = true;
		}
	}
	
	protected override void OnOK()
	{
	}

	protected override void OnCancel()
	{
	}

	public override void Show()
	{
		base.Show();
		// Every showing starts with Attach Fully turned back on.
		attachFully = true;
	}

	public void RefreshFixers()
	{
		fixers.ClearItem();
		string path = "XML/Fixer";
		// Each asset is loaded again by name so GUIContentsFromAsset gets a TextAsset; the item's
		// tag stores the resource path that RefreshSelectedFixer loads later.
		UnityEngine.Object[] fixerTextAssets = Resources.LoadAll(path, typeof(TextAsset));
		for(int i=0; i<fixerTextAssets.Length; i++)
		{
			TextAsset asset = (TextAsset)Resources.Load(path + "/" + fixerTextAssets[i].name, typeof(TextAsset));
			GUIContent content = Fixer.GUIContentsFromAsset(asset);
			fixers.AddItem(new ListItem(fixerTextAssets[i].name, content.image, path + "/" + fixerTextAssets[i].name, content.tooltip));
		}
		
		fixers.SetFilter(filters.selectedFilters);
		// After filtering, the first item is picked and shown, so the preview matches the list.
		fixers.selectedIndex = 0;
		RefreshSelectedFixer();
	}
	
	public void RefreshSelectedFixer()
	{
		// No pick clears the preview and the selection, which disables OK.
		if(fixers.selectedItem == null)
		{
			_selectedFixer = null;
			fixer.image = null;
			fixer.text = string.Empty;
		}
		else
		{
			this._selectedFixer = (TextAsset)Resources.Load(fixers.selectedItem.tag, typeof(TextAsset));
			GUIContent content = Fixer.GUIContentsFromAsset(_selectedFixer);
			fixer.image = content.image;
			fixer.text = content.text;
		}
	}
	
	public TextAsset selectedFixer
	{
		get{return this._selectedFixer;}
	}
}
