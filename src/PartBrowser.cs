/*
 * An IMGUI dialog for choosing a part from the TextAssets under XML/Part/<category>. Three columns
 * are laid out in order: a category tree, a gallery list of that category's parts, and a preview
 * with a series filter panel beneath it. Picking a category reloads the list, and a new pick or
 * filter change reloads the selected TextAsset from the item's tag path. OK is enabled only while
 * a part is resolved.
 */
using System;
using UnityEngine;

public class PartBrowser : DialogBox
{
	public Texture folderIcon;
	
	public TreeView category;
	public ListView parts;
	public ItemView part;
	public FilterView filters;
	
	private TextAsset _selectedPart;
	
	protected override void OnInitialized()
	{
		windowTitle = "Select Part";
		windowSize = new Vector2(600, 400);

		// Frame is kept so it can be the initially selected category once all seven are added.
		TreeItem selectedTreeItem = category.AddItem(new TreeItem("Frame", folderIcon, "Frame"));
		category.AddItem(new TreeItem("Actuator", folderIcon, "Actuator"));
		category.AddItem(new TreeItem("Sensor", folderIcon, "Sensor"));
		category.AddItem(new TreeItem("Controller", folderIcon, "Controller"));
		category.AddItem(new TreeItem("Display", folderIcon, "Display"));
		category.AddItem(new TreeItem("Power", folderIcon, "Power"));
		category.AddItem(new TreeItem("Etc", folderIcon, "Etc"));

		category.selectedItem = selectedTreeItem;

		parts.viewType = ListView.ViewType.Gallery;
		parts.sizeItem = new Vector2(60, 60);		
		
		filters.filters = new string[]{"OLLO", "BIOLOID", "STEM", "IDEAS"};
		RefreshParts();
	}
	
	protected override void OnGUIProcess(Rect rectClient)
	{
		Rect rectCategory = new Rect(
			rectClient.x,
			rectClient.y,
			rectClient.width * 0.25f,
			rectClient.height
			);
		
		if(category.OnGUI(rectCategory) == true)
		{
			RefreshParts();
		}
		
		Rect rectParts = new Rect(
			rectCategory.x + rectCategory.width + 5,
			rectCategory.y,
			rectClient.width * 0.5f,
			rectCategory.height
			);
		
		if(parts.OnGUI(rectParts) == true)
		{
			RefreshSelectedPart();
		}
		
		// The preview takes the width left over and is 40 higher than wide: with a 600-wide area
		// the columns are 150 and 300, and the preview is 600 - 460 = 140 wide and 180 high.
		Rect rectPart = new Rect(
			rectParts.x + rectParts.width + 5,
			rectParts.y,
			rectClient.width - (rectCategory.width + rectParts.width + 10),
			rectClient.width - (rectCategory.width + rectParts.width + 10) + 40);
		
		part.OnGUI(rectPart);
		
		Rect rectFilter = new Rect(
			rectPart.x,
			rectClient.y + rectClient.height - 100,
			rectPart.width,
			100);				
		if(filters.OnGUI(rectFilter) == true)
		{
			parts.SetFilter(filters.selectedFilters);
			RefreshSelectedPart();
		}

		if(_selectedPart == null)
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
	}
	
	public void RefreshParts()
	{
		parts.ClearItem();
		
		// With no category selected, the list is left empty and the previous selection is not
		// refreshed.
		if(category.selectedItem != null)
		{
			string path = "XML/Part/" + category.selectedItem.path;
			UnityEngine.Object[] objects = Resources.LoadAll(path, typeof(TextAsset));
			for(int i=0; i<objects.Length; i++)
			{
				// Each asset is reloaded by name to build its GUI content; the tag keeps the full
				// resource path for RefreshSelectedPart.
				TextAsset asset = (TextAsset)Resources.Load(path + "/" + objects[i].name, typeof(TextAsset));
				GUIContent content = Part.GUIContentsFromAsset(asset);
				parts.AddItem(new ListItem(objects[i].name, content.image, path + "/" + objects[i].name, content.tooltip));
			}
		
			parts.SetFilter(filters.selectedFilters);
			// The first filtered item is picked right away, so a new category shows a part without
			// a click.
			parts.selectedIndex = 0;
			RefreshSelectedPart();
		}
		
	}
	
	public void RefreshSelectedPart()
	{
		if(parts.selectedItem == null)
		{
			_selectedPart = null;
			part.image = null;
			part.text = string.Empty;
		}
		else
		{
			this._selectedPart = (TextAsset)Resources.Load(parts.selectedItem.tag, typeof(TextAsset));
			GUIContent content = Part.GUIContentsFromAsset(_selectedPart);
			part.image = content.image;
			part.text = content.text;
		}
	}
	
	public TextAsset selectedPart
	{
		get{return this._selectedPart;}
	}
}
