/*
 * Counts the parts on a robot by category and fills a category list, a parts list and a preview.
 * RefreshAll clears nine key-to-count hashtables, walks the robot hierarchy with InspectObject,
 * binds one row per category with its truncated total and picks the first category. Picking a
 * category runs RefreshParts, which loads each key's asset for its image and name and sorts the
 * rows by name. Picking a part runs RefreshSelectedPart. Opening the window reruns RefreshAll.
 */
using UnityEngine;
using System;
using System.Collections;

public class PartList : SingletonBase<PartList>
{
	public UIList3 _categoryList;
	public UIList3 _partsList;
	public UITexture _image;
	public UILabel _label;
	public UILabel _totalLabel;
	public Texture defaultImage;
	public Robot robot;
	private Window _window;

	/// <summary>
	/// Order must match the _tables slots filled in OnAwake, because index i links a name both to
	/// its table and to its category row.
	/// </summary>
	private string[] _categoryNames = { 
		"Frame",
		"Actuator",
		"Sensor",
		"Controller",
		"Display",
		"Power",
		"Fixer",
		"Cable",
		"Etc" };

	private enum CategotyCollum
	{
		Name,
		Count,
		Path
	}

	private enum PartCollum
	{
		Image,
		Name,
		Count
	}

	private int _totalNumber;
	/// <summary>
	/// Each table maps an asset key to a boxed float count, so fixers and cables can add halves.
	/// </summary>
	private Hashtable _frames;
	private Hashtable _actuators;
	private Hashtable _sensors;
	private Hashtable _powers;
	private Hashtable _displays;
	private Hashtable _controllers;
	private Hashtable _etc;
	private Hashtable _fixers;
	private Hashtable _cables;

	private Hashtable[] _tables;

	protected override void OnAwake ()
	{
		_frames = new Hashtable ();
		_actuators = new Hashtable ();
		_sensors = new Hashtable ();
		_powers = new Hashtable ();
		_displays = new Hashtable ();
		_controllers = new Hashtable ();
		_etc = new Hashtable ();
		_fixers = new Hashtable ();
		_cables = new Hashtable ();
		_tables = new Hashtable[9];
		_tables [0] = _frames;
		_tables [1] = _actuators;
		_tables [2] = _sensors;
		_tables [3] = _controllers;
		_tables [4] = _displays;
		_tables [5] = _powers;
		_tables [6] = _fixers;
		_tables [7] = _cables;
		_tables [8] = _etc;

		_window = GetComponent<Window> ();
		if (_window != null)
		{
			_window.onOpen = null;
			_window.onOpen += () =>
			{
				RefreshAll();
			};
		}
		_categoryList.onPick = null;
		_categoryList.onPick += (UIItemBase itembase) =>
		{
			if (_categoryList.PickedItems.Count == 0)
			{
				return;
			}
			RefreshParts ();
		};

		_partsList.onPick = null;
		_partsList.onPick += (UIItemBase itembase) =>
		{
			if (_partsList.PickedItems.Count == 0)
			{
				return;
			}
			RefreshSelectedPart ();
		};
	}

	protected override void OnStart()
	{
		RefreshAll ();
	}

	protected override void OnUpdate()
	{

	}

	public void RefreshAll ()
	{
		_frames.Clear();
		_actuators.Clear();
		_sensors.Clear();
		_powers.Clear();
		_displays.Clear();
		_controllers.Clear();
		_etc.Clear();
		_fixers.Clear ();
		_cables.Clear ();
		foreach (Transform x in robot.transform)
		{
			InspectObject(x.gameObject);
		}

		_totalNumber = 0;

		_categoryList.Clear ();
		DataListItem item = new DataListItem ((int)CategotyCollum.Path + 1);

		for(int i=0; i<_categoryNames.Length; i++) {
			float num = CountNumber (_tables [i]);

			item.attributes [(int)CategotyCollum.Name] = string.Format(_categoryNames[i]);
			item.attributes [(int)CategotyCollum.Path] = _categoryNames [i];
			// The shown count is truncated: a table summing to 2.5 shows (2), and the same
			// truncated 2 is added to the total.
			item.attributes [(int)CategotyCollum.Count] = string.Format ("({0:d})", (int)num);

			_categoryList.AddItem ();
			_categoryList.Bind (i, item);

			_totalNumber += (int)num;
		}

		_categoryList.UpdateItems ();

		_totalLabel.text = _totalNumber.ToString ();

		// Picking index 0, Frame, makes RefreshParts list the frame parts.
		_categoryList.Pick (0, SelectedState.Selected1);
		RefreshParts ();
	}

	void InspectObject(GameObject go) {
		// The return comes before the child walk, so an inactive object and everything under it
		// are skipped.
		if (!go.activeSelf) {
			return;
		}

		Part part = go.GetComponent<Part>();
		Hashtable target = null;
		float num = 1;
		string key = string.Empty;
		if (part != null) {
			key = part.key;
			// A part whose category matches no name gets no table and is not counted, but its
			// children are still walked.
			for (int i=0; i<_categoryNames.Length; i++) {
				if (part.category.Equals (_categoryNames [i])) {
					target = _tables [i];
				}
			}
		} else {
			Fixer fixer = go.GetComponent<Fixer>();
			if(fixer != null)
			{
				key = fixer.key;
				target = _fixers;
				// The fixer with this key counts as half, so two of them make one. Every other
				// fixer counts as one.
				if(fixer.key.Equals("idea_RivetRope_y"))
				{
					num = 0.5f;
				}
				else
				{
					num = 1f;
				}
			}
			else
			{
				Cable cable = go.GetComponent<Cable>();
				if(cable != null)
				{
					key = cable.key;
					target = _cables;
					// This is reversed for cables: this key counts as one and every other cable
					// counts as half, so three such cables give 1.5.
					if(cable.key.Equals("dream_Li_ionBattery_w"))
					{
						num = 1f;
					}
					else
					{
						num = 0.5f;
					}
				}
			}
		}
		if (target != null) {
			float value = 0.0f;

			// A new key starts at 0 so that the add below handles first and repeat sightings the
			// same way.
			if (!target.ContainsKey (key)) {
				target.Add (key, value);
			}

			value = (float)target [key];
			target [key] = value + num;
		}

		foreach (Transform t in go.transform) {
			InspectObject(t.gameObject);
		}
	}

	/// <summary>
	/// Rebuilds rows for every picked category. The asset folder depends on the category: a Sensor
	/// key k loads XML/Part/Sensor/k, and a Fixer key loads XML/Fixer/k.
	/// </summary>
	public void RefreshParts ()
	{
		if (_categoryList.PickedItems.Count > 0) {
			_partsList.Clear ();
			int count = 0;
			for(int h=0; h<_categoryList.PickedItems.Count; h++) {

			DataListItem categoryItem = _categoryList.PickedItems [h].GetData ();

			for (int i=0; i<_categoryNames.Length; i++) {
				if (_categoryNames [i].Equals ((string)categoryItem.attributes [(int)CategotyCollum.Path])) {

					foreach (DictionaryEntry e in _tables [i]) {
							string resourcePath = "";
							GUIContent content;
							if (_categoryNames [i].Equals ("Fixer")) {
								resourcePath = "XML/Fixer/" + e.Key;
								content = Fixer.GUIContentsFromAsset ((TextAsset)Resources.Load (resourcePath, typeof(TextAsset)));
							} else if (_categoryNames [i].Equals ("Cable")) {
								resourcePath = "XML/Cable/" + e.Key;
								content = Cable.GUIContentsFromAsset ((TextAsset)Resources.Load (resourcePath, typeof(TextAsset)));
							} else {
								resourcePath = "XML/Part/" + categoryItem.attributes [(int)CategotyCollum.Path] + "/" + e.Key;
								content = Part.GUIContentsFromAsset ((TextAsset)Resources.Load (resourcePath, typeof(TextAsset)));
							}
							float num = (float)e.Value;

							DataListItem item = new DataListItem ((int)PartCollum.Count + 1);
							item.attributes [(int)PartCollum.Image] = content.image;
							item.attributes [(int)PartCollum.Name] = content.text;
							// The row keeps the fraction, for example "x 0.5", unlike the
							// truncated category count.
							item.attributes [(int)PartCollum.Count] = "x " + num;

							_partsList.AddItem ();
							_partsList.Bind (count++, item);
						}
					}
				}
			}
			SortByName (_partsList);
			_partsList.UpdateItems ();
		}
		// The first part is picked even when no category is picked, and then the preview
		// refreshes.
		_partsList.Pick (0, SelectedState.Selected1);
		RefreshSelectedPart ();
	}

	public void RefreshSelectedPart ()
	{
		// With no pick, defaultImage and an empty label are shown. With several picks, only the
		// first is shown, after a log line.
		if (_partsList.PickedItems.Count == 0) {
			_image.mainTexture = defaultImage;
			_label.text = string.Empty;
		} else {

			if(_partsList.PickedItems.Count > 1)
			{
				Debug.Log("Multi Pick is impossible");
			}

			DataListItem item = _partsList.PickedItems [0].GetData ();
			_image.mainTexture = (Texture2D)item.attributes [(int)PartCollum.Image];
			_label.text = (string)item.attributes [(int)PartCollum.Name];
		}
	}

	/// <summary>
	/// Sums a table's float counts. An empty table gives 0.
	/// </summary>
	private float CountNumber (Hashtable a_hash)
	{
		float value = 0;
		foreach (DictionaryEntry e in a_hash) {
			value += (float)e.Value;
		}
		return value;
	}

	/// <summary>
	/// Returns the total from the last RefreshAll, or 0 when that total is not positive.
	/// </summary>
	public int PartsNumber
	{
		get { 

			if (_totalNumber > 0) {
				return _totalNumber;
			}

			return 0; 
		}
	}

	private void SortByName (UIList3 a_list)
	{
		// Sorts by label text with CompareTo, renumbers each ItemID to its new position, then
		// repositions every row by that ID.
		a_list.items.Sort(
			delegate(UIItemBase item1, UIItemBase item2)
			{
				return item1.label.text.CompareTo(item2.label.text);
			}
		);

		for(int i=0; i<a_list.items.Count; i++) {
			a_list.items[i].ItemID = i;
		}
		for(int i=0; i<a_list.items.Count; i++) {
			a_list.RepositeByID(i);
		}
	}
}
