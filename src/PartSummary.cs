/*
 * Draws an immediate-mode GUI dialog that counts a robot's parts by category and shows them in a
 * category tree, a parts list and a single-item view. Show calls Refresh first. Refresh clears
 * nine key-to-count hashtables, walks the robot hierarchy through InspectObject, adds one tree
 * item per category with its count, selects Frame and fills the parts list. Each GUI pass draws
 * the three panes and chains refreshes: a tree change reruns RefreshParts, and a list change
 * reruns RefreshSelectedPart. Each list row gets its asset's resource path as the third ListItem
 * argument, read back later from the selected item's tag.
 */
using UnityEngine;
using System;
using System.Collections;

public class PartSummary : DialogBox
{
	public Texture folderIcon;
	public Robot robot;

	public TreeView category;
	public ListView parts;
	public ItemView part;

	/// <summary>
	/// Holds the asset loaded for the current list selection, or null when nothing is selected.
	/// </summary>
	TextAsset _selectedPart;
	/// <summary>
	/// Sum of the per-category counts, each truncated to int before adding, as shown in the Total
	/// label.
	/// </summary>
	int _totalNumber;
	Hashtable _frames;
	Hashtable _actuators;
	Hashtable _sensors;
	Hashtable _powers;
	Hashtable _displays;
	Hashtable _controllers;
	Hashtable _etc;
	Hashtable _fixers;
	Hashtable _cables;

	/// <summary>
	/// Refresh and InspectObject use these tables, so they must exist before Show.
	/// </summary>
	protected override void OnInitialized ()
	{
		windowTitle = "Part Summary";
		windowSize = new Vector2 (600f, 400f);
		// Each parts row is 50 high to fit its icon.
		parts.sizeItem.y = 50f;

		_frames = new Hashtable ();
		_actuators = new Hashtable ();
		_sensors = new Hashtable ();
		_powers = new Hashtable ();
		_displays = new Hashtable ();
		_controllers = new Hashtable ();
		_etc = new Hashtable ();
		_fixers = new Hashtable ();
		_cables = new Hashtable ();
	}

	protected override void OnGUIProcess (Rect rectClient)
	{
		// The left pane takes a quarter of the width and 90% of the height. For a 600 by 400
		// client area, the tree is 150 by 360 at the top left.
		Rect rectCategory = new Rect (
			rectClient.x, 
			rectClient.y, 
			rectClient.width * 0.25f, 
			rectClient.height * 0.9f
		);
		// A true return is treated as a selection change, which rebuilds the parts list.
		if (category.OnGUI (rectCategory))
		{
			RefreshParts ();
		}

		// The label fills the strip under the tree after a 5 gap. For a height of 400 that is 400
		// - 365 = 35 high.
		Rect rectPartsNumber = new Rect (
			rectCategory.x,
			rectCategory.y + rectCategory.height + 5f,
			rectCategory.width,
			rectClient.height - (rectCategory.height+5)
		);
		GUI.Label (rectPartsNumber, string.Format("Total: {0:d}", _totalNumber));

		// The middle pane starts 5 right of the tree, takes half the width and matches the tree
		// height.
		Rect rectParts = new Rect (
			rectCategory.x +rectCategory.width + 5f,
			rectCategory.y,
			rectClient.width * 0.5f,
			rectCategory.height
		);
		if(parts.OnGUI(rectParts))
		{
			RefreshSelectedPart();
		}

		// The right pane takes the remaining width less two 5 gaps, and its height is that width
		// plus 50. For 600 wide that is 600 - (150 + 300 + 10) = 140 wide and 190 high.
		Rect rectPart = new Rect (
			rectParts.x + rectParts.width + 5f,
			rectParts.y,
			rectClient.width-(rectCategory.width+rectParts.width+10f),
			rectClient.width-(rectCategory.width+rectParts.width+10f) + 50f
		);
		part.OnGUI (rectPart);
	}

	protected override void OnOK ()
	{
	}

	protected override void OnCancel ()
	{
	}

	public override void Show ()
	{
		// Counts are rebuilt before every Show, so the dialog reflects the robot's current
		// hierarchy.
		Refresh ();
		base.Show ();
	}

	/// <summary>
	/// Every category repeats the same steps. Sum its table's float counts, add a tree item labeled
	/// with the truncated sum whose path is the category name, then add that truncated sum to the
	/// total.
	/// </summary>
	public void Refresh ()
	{
		_frames.Clear();
		_actuators.Clear();
		_sensors.Clear();
		_powers.Clear();
		_displays.Clear();
		_controllers.Clear();
		_etc.Clear();
		_fixers.Clear();
		_cables.Clear ();
		foreach (Transform x in robot.transform)
		{
			InspectObject(x.gameObject);
		}

		category.ClearItem ();
		_totalNumber = 0;

		float value = 0.0f;
		// frame
		foreach (DictionaryEntry e in _frames) {
			value += (float)e.Value;
		}

		TreeItem frameItem = category.AddItem (
			new TreeItem (
				string.Format ("Frame ({0:d})", (int)value),
				folderIcon,
				"Frame"
			)
		);

		_totalNumber += (int)value;

		// actuator
		value = 0.0f;
		foreach (DictionaryEntry e in _actuators) {
			value += (float)e.Value;
		}

		TreeItem actuatorItem = category.AddItem (
			new TreeItem (
				string.Format ("Actuator ({0:d})", (int)value),
				folderIcon,
				"Actuator"
			)
		);

		_totalNumber += (int)value;

		// sensor
		value = 0.0f;
		foreach (DictionaryEntry e in _sensors) {
			value += (float)e.Value;
		}
		
		TreeItem sensorItem = category.AddItem (
			new TreeItem (
				string.Format ("Sensor ({0:d})", (int)value),
				folderIcon,
				"Sensor"
			)
		);

		_totalNumber += (int)value;

		// controller
		value = 0.0f;
		foreach (DictionaryEntry e in _controllers) {
			value += (float)e.Value;
		}

		TreeItem controllerItem = category.AddItem (
			new TreeItem (
				string.Format ("Controller ({0:d})", (int)value),
				folderIcon,
				"Controller"
			)
		);

		_totalNumber += (int)value;

		// display
		value = 0.0f;
		foreach (DictionaryEntry e in _displays) {
			value += (float)e.Value;
		}

		TreeItem displayItem = category.AddItem (
			new TreeItem (
				string.Format ("Display ({0:d})", (int)value),
				folderIcon,
				"Display"
			)
		);

		_totalNumber += (int)value;

		// power
		value = 0.0f;
		foreach (DictionaryEntry e in _powers) {
			value += (float)e.Value;
		}

		TreeItem powerItem = category.AddItem (
			new TreeItem (
				string.Format ("Power ({0:d})", (int)value),
				folderIcon,
				"Power"
			)
		);

		_totalNumber += (int)value;

		// fixer
		value = 0.0f;
		foreach (DictionaryEntry e in _fixers) {
			value += (float)e.Value;
		}

		TreeItem fixerItem = category.AddItem (
			new TreeItem (
				string.Format ("Fixer ({0:d})", (int)value),
				folderIcon,
				"Fixer"
				)
			);
		
		_totalNumber += (int)value;

		// cable
		value = 0.0f;
		foreach (DictionaryEntry e in _cables) {
			value += (float)e.Value;
		}
		// Cables add 0.5 each, so any fraction is rounded up: three cable objects give 1.5, which
		// becomes 2.5 and shows as 2.
		if (value % 1 > 0)
		{
			value++;
		}

		TreeItem cableItem = category.AddItem (
			new TreeItem (
				string.Format ("Cable ({0:d})", (int)value),
				folderIcon,
				"Cable"
				)
			);
		
		_totalNumber += (int)value;

		// etc
		value = 0.0f;
		foreach (DictionaryEntry e in _etc) {
			value += (float)e.Value;
		}
		
		TreeItem etcItem = category.AddItem (
			new TreeItem (
				string.Format ("Etc ({0:d})", (int)value),
				folderIcon,
				"Etc"
			)
		);

		_totalNumber += (int)value;

		// Selecting Frame makes RefreshParts list the frame parts first.
		category.selectedItem = frameItem;

		RefreshParts ();
	}

	/// <summary>
	/// Inactive objects are counted too, since there is no active check. A Part takes precedence
	/// over a Fixer, and a Fixer over a Cable, on the same object. A Part category outside the
	/// seven names checked here is not counted.
	/// </summary>
	void InspectObject(GameObject go) {
		Part part = go.GetComponent<Part>();
		Hashtable target = null;
		float num = 1;
		string key = string.Empty;
		if (part != null) {
			key = part.key;
			if(part.category.Equals("Frame"))
			{
				target = _frames;
			}
			else if(part.category.Equals("Actuator"))
			{
				target = _actuators;
			}
			else if(part.category.Equals("Sensor"))
			{
				target = _sensors;
			}
			else if(part.category.Equals("Power"))
			{
				target = _powers;
			}
			else if(part.category.Equals("Display"))
			{
				target = _displays;
			}
			else if(part.category.Equals("Controller"))
			{
				target = _controllers;
			}
			else if(part.category.Equals("Etc"))
			{
				target = _etc;
			}
		} else {
			Fixer fixer = go.GetComponent<Fixer>();
			if(fixer != null)
			{
				key = fixer.key;
				target = _fixers;
			}
			else
			{
				Cable cable = go.GetComponent<Cable>();
				if(cable != null)
				{
					key = cable.key;
					target = _cables;
					// Each cable object adds 0.5 to its key, so two cables with the same key make
					// one.
					num = 0.5f;
				}
			}
		}
		if (target != null) {
			float value = 0.0f;

			// A new key starts at 0 so that the add below also counts the first sighting.
			if (!target.ContainsKey (key)) {
				target.Add (key, value);
			}

			value = (float)target [key];
			target [key] = value + num;
		}

		// Recursion into children counts nested parts as well.
		foreach (Transform t in go.transform) {
			InspectObject(t.gameObject);
		}
	}

	/// <summary>
	/// Rebuilds the list only when the selected tree item's path is a known category. Part assets
	/// load from XML/Part/&lt;category&gt;/, and fixers and cables from XML/Fixer/ and XML/Cable/.
	/// </summary>
	public void RefreshParts ()
	{
		TreeItem item = category.selectedItem;
		if (item != null) {
			if(item.path.Equals("Frame"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _frames)
				{
					string resourcePath = "XML/Part/Frame/" + (string)e.Key;
					GUIContent content = Part.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					// Row text shows the truncated count, so 3.0 shows as " x3".
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Actuator"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _actuators)
				{
					string resourcePath = "XML/Part/Actuator/" + (string)e.Key;
					GUIContent content = Part.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Sensor"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _sensors)
				{
					string resourcePath = "XML/Part/Sensor/" + (string)e.Key;
					GUIContent content = Part.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Power"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _powers)
				{
					string resourcePath = "XML/Part/Power/" + (string)e.Key;
					GUIContent content = Part.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Display"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _displays)
				{
					string resourcePath = "XML/Part/Display/" + (string)e.Key;
					GUIContent content = Part.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Controller"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _controllers)
				{
					string resourcePath = "XML/Part/Controller/" + (string)e.Key;
					GUIContent content = Part.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num =( float)e.Value;
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Etc"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _etc)
				{
					string resourcePath = "XML/Part/Etc/" + (string)e.Key;
					GUIContent content = Part.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Fixer"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _fixers)
				{
					string resourcePath = "XML/Fixer/" + (string)e.Key;
					GUIContent content = Fixer.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}
			else if(item.path.Equals("Cable"))
			{
				parts.ClearItem();
				foreach(DictionaryEntry e in _cables)
				{
					string resourcePath = "XML/Cable/" + (string)e.Key;
					GUIContent content = Cable.GUIContentsFromAsset((TextAsset)Resources.Load(resourcePath, typeof(TextAsset)));
					float num = (float)e.Value;
					// Per-key cable counts round up the same way: 0.5 becomes 1.5 and shows as "
					// x1".
					if(num % 1 > 0)
					{
						num++;
					}
					parts.AddItem(new ListItem(string.Format(" x{0:d}", (int)num), content.image, resourcePath));
				}
			}

			// Selects the first row and refreshes the item view to match it.
			parts.selectedIndex = 0;
			RefreshSelectedPart();
		}
	}

	/// <summary>
	/// Reloads the selected row's asset from its tag, then tries the Part, Fixer and Cable parsers
	/// in turn, moving on whenever one returns null.
	/// </summary>
	public void RefreshSelectedPart ()
	{
		if (parts.selectedItem == null) {
			_selectedPart = null;
			part.image = null;
			part.text = string.Empty;
		} else {
			_selectedPart = (TextAsset)Resources.Load(parts.selectedItem.tag, typeof(TextAsset));
			GUIContent content = Part.GUIContentsFromAsset (_selectedPart);
			if(content == null)
			{
				content = Fixer.GUIContentsFromAsset (_selectedPart);
				if(content == null)
				{
					content = Cable.GUIContentsFromAsset (_selectedPart);
				}
			}
			part.image = content.image;
			part.text = content.text;
		}
	}
}
