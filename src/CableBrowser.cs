using UnityEngine;

/// <summary>
/// Dialog for choosing a cable definition from Resources/XML/Cable, filtered by series.
/// </summary>
public class CableBrowser : DialogBox
{
    public ListView cables;
    public ItemView cable;
    public FilterView filters;

    private TextAsset _selectedCable = null;	

	public CableBrowser()
	{
	}

    public TextAsset selectedCable
    {
        get { return _selectedCable; }
    }

	protected override void OnInitialized()
	{
        this.windowTitle = "Select Cable";
        this.windowSize = new Vector2(400, 400);
        this.cables.viewType = ListView.ViewType.Gallery;
        this.cables.sizeItem = new Vector2(60, 60);

        // These filter names are the series values that the list filter compares against the item
        // tooltips.
        this.filters.filters = new string[] { "OLLO", "BIOLOID", "STEM", "IDEAS" };
        
        this.RefreshCables();
    }

    protected override void OnGUIProcess(Rect rectClient)
    {
        // Cables
        Rect rectCables = new Rect(rectClient.x, rectClient.y, rectClient.width * 0.7f, rectClient.height);
        if (cables.OnGUI(rectCables))
        {
            RefreshSelectedCable();
        }

        // Cable
        Rect rectCable = new Rect(rectCables.x + rectCables.width + 5, rectCables.y, rectClient.width - (rectCables.width + 10), rectClient.width - (rectCables.width + 10) + 40);
        cable.OnGUI(rectCable);

        // Filter
        Rect rectFilters = new Rect(rectCable.x, rectClient.y + rectClient.height - 100, rectCable.width, 100);
        if (filters.OnGUI(rectFilters))
        {
            cables.SetFilter(filters.selectedFilters);
            RefreshSelectedCable();
        }

        // OK is enabled only while a cable is selected, so selectedCable is never null after an OK
        // result.
        if(_selectedCable == null)
        {
            this._guiOKEnable = false;
        }
        else
        {
            this._guiOKEnable = true;
        }
    }

	protected override void OnOK()
	{
        // do nothing
	}

	protected override void OnCancel()
	{	
        // do nothing
	}

	public override void Show()
	{
		base.Show();
	}

	public void RefreshCables()
	{
		cables.ClearItem();

		string path = "XML/Cable";
		Object[] objects = Resources.LoadAll(path, typeof(TextAsset));
		for (int i = 0; i < objects.Length; i++)
		{
			// Each entry is loaded by name to read its metadata. The item tag keeps the Resources
			// path, so the asset can be reloaded when it is selected.
			TextAsset asset = (TextAsset)Resources.Load(path + "/" + objects[i].name, typeof(TextAsset));
            GUIContent contents = Cable.GUIContentsFromAsset(asset);
            // contents is null when an asset fails to parse; that asset is left out of the list.
            if (contents == null)
            {
                continue;
            }
            ListItem item = new ListItem(objects[i].name, contents.image, path + "/" + objects[i].name, contents.tooltip);
            cables.AddItem(item);
		}

        // The filter is applied before index 0 is selected, so the first selection respects the
        // active series.
        cables.SetFilter(this.filters.selectedFilters);

        cables.selectedIndex = 0;

        RefreshSelectedCable();
    }

    public void RefreshSelectedCable()
    {
        if(cables.selectedItem == null)
        {
            this._selectedCable = null;

            cable.image = null;
            cable.text = string.Empty;
        }
        else
        {
            this._selectedCable = (TextAsset)Resources.Load(cables.selectedItem.tag, typeof(TextAsset));
            GUIContent contents = Cable.GUIContentsFromAsset(this._selectedCable);

            cable.image = contents.image;
            cable.text = contents.text;
        }

    }
}
