/*
 * Presents a dialog for picking a robot example stored as a TextAsset under Resources. Picking a
 * category in the tree reloads the list with that folder's assets. Picking a list entry loads that
 * asset and shows its preview image and name. The loaded asset is kept in _selectedAsset, exposed
 * through selectedAsset, and controls the OK button on each GUI pass.
 */
using UnityEngine;
using System;


public class ExampleBrowser : DialogBox 
{
	// public
	public Texture folderIcon;
	public Texture fileIcon;
	public TreeView category;
	public ListView examples;
	public ItemView item;
	// member variable
	TextAsset _selectedAsset;
	// public functions
	protected override void OnInitialized()
	{
		windowTitle = "Open Example";
		windowSize = new Vector2(600, 400);

		// The first category is kept so it starts selected, since RefreshExamples only loads a
		// list when a category is selected.
		TreeItem selected = category.AddItem (new TreeItem("OLLO", folderIcon, "OLLO"));
		category.AddItem (new TreeItem("STEM", folderIcon, "STEM"));
		category.AddItem (new TreeItem("BIOLOID", folderIcon, "BIOLOID"));
		category.AddItem (new TreeItem("IDEAS", folderIcon, "IDEAS"));
		category.selectedItem = selected;

		RefreshExamples ();
	}
	protected override void OnGUIProcess(Rect rectClient)
	{
		// calculators
		Rect rectCategory = new Rect(rectClient.x, rectClient.y, rectClient.width * 0.25f, rectClient.height);
		if (category.OnGUI (rectCategory)) {
			RefreshExamples ();
		}
		Rect rectExamples = new Rect(rectCategory.x + rectCategory.width + 5, rectCategory.y, rectClient.width * 0.45f, rectCategory.height);
		if (examples.OnGUI (rectExamples)) {
			RefreshItem ();
		}
		// Width fills what the two left panels and two 5-pixel gaps leave, e.g. client width 600
		// gives 150 + 270, leaving 170.
		Rect rectItem = new Rect(rectExamples.x + rectExamples.width + 5, rectExamples.y, rectClient.width - (rectCategory.width + rectExamples.width + 10), rectClient.width - (rectCategory.width + rectExamples.width + 10) + 30);
		item.OnGUI (rectItem);
		// enable/disable OK button
		if (_selectedAsset != null) {
			_guiOKEnable = true;
		} else {
			_guiOKEnable = false;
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
		base.Show ();
	}

	public void RefreshExamples()
	{
		examples.ClearItem ();
		if (category.selectedItem != null) {
			string path = "XML/Robot/" + category.selectedItem.path;
			UnityEngine.Object[] items = Resources.LoadAll (path, typeof(TextAsset));
			foreach (UnityEngine.Object obj in items) {
				// The tag stores the full resource path, which RefreshItem passes to
				// Resources.Load.
				examples.AddItem (new ListItem (obj.name, fileIcon, path + "/" + obj.name));
			}
			examples.selectedIndex = 0;
			RefreshItem ();
		}
	}
	public void RefreshItem()
	{
		if (examples.selectedItem == null) {
			_selectedAsset = null;
			item.image = null;
			item.text = string.Empty;
		} else {
			_selectedAsset = Resources.Load (examples.selectedItem.tag, typeof(TextAsset)) as TextAsset;
			item.image = Robot.PreviewImageFromAsset(_selectedAsset);
			item.text = Robot.PreviewNameFromAsset(_selectedAsset);
		}
	}
	// properties
	public TextAsset selectedAsset
	{
		get {
			return _selectedAsset;
		}
	}
}
