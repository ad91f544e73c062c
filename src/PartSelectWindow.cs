/*
 * A Unity picker window for parts, built on SelectWindow: _List_01 picks categories and _List_02
 * picks series filters, and together with search text and an optional mesh name they decide which
 * parts the main list shows. The picked part's TextAsset becomes _selectedPart, shown through
 * Part.GUIContentsFromAsset. Confirming with OK or a double pick moves the part to the end of a
 * single most-recent list of up to five, and keys 1 to 5 confirm those parts again, newest first.
 * Opening the window reloads the list and restores the previous selection.
 */
using UnityEngine;
using System;
using System.Collections;

public class PartSelectWindow : SelectWindow 
{
	public PartDataHelper _dataSet;
	private ArrayList _recentPart;
	/// <summary>
	/// Cap for _recentPart; once full, confirming a part not yet in the list drops the oldest at
	/// index 0.
	/// </summary>
	private int _recentCount;

	public string _partPath = "XML/Part/";

	string[] m_category = new string[] {
		 "Frame"
		,"Actuator"
		,"Sensor"
		,"Controller"
		,"Display"
		,"Power"
		,"Etc"
	};

	string[] m_series = new string[] {
		"DREAM"
		,"BIOLOID"
		,"STEM"
		,"IDEAS"
		,"DARWIN-MINI"
	};
	
	protected override void Awake()
	{
		base.Awake();

		_selectedPart = null;		

		onOpen = null;
		onOpen += () => {
			if(_List_01 != null){
				// A kept selection triggers a reload through the category pick handler and is then
				// restored.
				if(_selectedPart != null){
					_List_01.onPick(null);		//reload
					_RestoreSelectedPart();
				}else if(_List_01.PickedItems.Count == 0){
					// On a first open with no category picked, the first category is picked and
					// its toggle checked.
					_List_01.Pick(0, SelectedState.Selected1);
					(_List_01.items[0] as ToggleListItem).ToggleCheck(true);
				}else{
					_List_01.onPick(null);		//reload
				}
			}

			if(string.IsNullOrEmpty(_meshNameToChange) == false){
				ReloadMainList();
			}
		};

		okButton.onClick += () => {
			if(_selectedPart != null){
				// Move-to-end update: a part already present is re-added as newest without
				// duplicating; only new parts can push out the oldest.
				if(_recentPart.Contains(_selectedPart)){
					_recentPart.Remove(_selectedPart);
				}else{
					if(_recentPart.Count >= _recentCount){
						_recentPart.RemoveAt(0);
					}
				}
				_recentPart.Add(_selectedPart);
				_ResetSearch();
			}
		};

		cancelButton.onClick += _ResetSearch;

		_selectedFilters = new ArrayList();
		filters = m_series;

		_searchName = string.Empty;
		// The OK handler above reads _recentPart only when clicked, so creating it here, later in
		// Awake, is in time.
		_recentPart = new ArrayList();
		_recentCount = 5;

		if(_List_01 != null){
			_List_01.onPick = null;
			_List_01.onPick += (itembase) => {
				_SetToggleState(_toggleButton_01, _List_01);
				ReloadMainList();
			};
		}
		
		if(_MainList != null){
			_MainList.onPick = null;
			_MainList.onPick += (itembase) => {
				if(_MainList.PickedItems.Count == 0){
					return;
				}
				RefreshSelectedPart();
			};

			_MainList.onDoublePick = null;
			_MainList.onDoublePick += (itembase) => {
				_MainList.PickProcess(itembase);
				okButton.onClick();
			};
		}

		if(_List_02 != null){
			_List_02.onPick = null;
			// Series picks rebuild the filter names from each picked item's Name column and then
			// reload the main list.
			_List_02.onPick += (itembase) => {
				_SetToggleState(_toggleButton_02, _List_02);
				
				_selectedFilters.Clear();			
				foreach(UIItemBase item in _List_02.PickedItems){
					DataListItem data = item.GetData();
					_selectedFilters.Add(data.attributes[(int)CategoryCollum.Name]);
				}

				ReloadMainList();
			};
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

	protected override void LoadData()
	{
		//category
		if(_List_01 != null){
			_LoadList(_List_01, m_category);
		}

		//series
		if(_List_02 != null){
			_LoadList(_List_02, m_series);
		}
		// All series start selected, so every part in a picked category passes the series filter
		// at first.
		_SeleteAllItems(_List_02, true);
		_SetToggleState(_toggleButton_02, _List_02);
	}

	protected override void ReloadMainList()
	{
 		_MainList.Clear();

		if(_List_01.PickedItems.Count > 0){
			bool reset = true;
			int listCount = 0;

			// Parts of every picked category are added one after another, with listCount as the
			// running index across categories.
			for(int i=0; i<_List_01.PickedItems.Count; i++){
				DataListItem data = _List_01.PickedItems[i].GetData();

				PartData dataSet = null;
				string category = (string)data.attributes[(int)CategoryCollum.Name];

				dataSet = _dataSet.GetPartData(category);

				DataListItem item = new DataListItem(3);

				for(int j=0; j<dataSet.unit.Length; j++)
				{
					// Case-insensitive substring search; it is skipped only when the search text
					// is exactly empty.
					if(_searchName != string.Empty){
						if(!dataSet.unit[j].name.ToLower().Contains(_searchName.ToLower())){
							continue;
						}
					}

					//mesh
					if(string.IsNullOrEmpty(_meshNameToChange) == false){
						if(_meshNameToChange.Equals(dataSet.unit[j].mesh) == false){
							continue;
						}
					}

					// The unit is added once on its first tooltip match with a selected series;
					// with no series selected, nothing is listed.
					foreach(string filter in selectedFilters)
					{
						if(dataSet.unit[j].tooltip.Contains(filter))
						{
							item.attributes[(int)PartCollum.Image] = dataSet.unit[j].texture;
							item.attributes[(int)PartCollum.Textasset] = dataSet.unit[j].asset;
							item.attributes[(int)PartCollum.Tooltip] = dataSet.unit[j].tooltip;

							_MainList.AddItem();
							_MainList.Bind(listCount, item);
							_MainList.items[listCount++].tooltipText = dataSet.unit[j].name;

							if(_selectedPart != null){
								if(_selectedPart == dataSet.unit[j].asset){
									reset = false;
									_MainList.ForceMultiPick(listCount-1, SelectedState.Selected1, false);
								}
							}

							break;
						}
					}
				}
			}
			
			_MainList.UpdateItems();

			if(reset){
				_ResetSelectedPart();
			}else{
				// Scrolls toward the restored pick: ItemID 7 with ToleranceCount 4 focuses 7 - 2 +
				// 1 = 6.
				int focusIndexByFloat = _MainList.PickedItem.ItemID - (int)(_MainList.ToleranceCount * 0.5f) + 1;
				_MainList.FocusByFloatIndex(focusIndexByFloat);
			}
		}else{
			_ResetSelectedPart();
		}

		if(_totalCount != null){
			_totalCount.text = _MainList.ItemCount.ToString();
		}else{
			Debug.Log("label doesn't set.");
		}
	}

	protected override void RefreshSelectedPart()
	{
		if(_MainList.PickedItems.Count == 0){
			_ResetSelectedPart();
		}else{
			DataListItem item = _MainList.PickedItem.GetData();
			_selectedPart = (TextAsset)item.attributes[(int)PartCollum.Textasset];

			GUIContent content = Part.GUIContentsFromAsset(_selectedPart);
			_image.mainTexture = content.image;
			_label.text = content.text;
		}
	}

	protected override void OnKey()
	{
		// Digit keys are ignored while the search field has focus.
		if(_search != null && _search.selected){
			return;
		}

		TextAsset root = null;

		// Key n picks the n-th newest part: with [A,B,C,D], key 1 gives D, key 4 gives A, and key
		// 5 does nothing.
		if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1)){
			if(_recentPart.Count > 0){
				root = _recentPart[_recentPart.Count - 1] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2)){
			if(_recentPart.Count > 1){
				root = _recentPart[_recentPart.Count - 2] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3)){
			if(_recentPart.Count > 2){
				root = _recentPart[_recentPart.Count - 3] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4)){
			if(_recentPart.Count > 3){
				root = _recentPart[_recentPart.Count - 4] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5)){
			if(_recentPart.Count > 4){
				root = _recentPart[_recentPart.Count - 5] as TextAsset;
			}
		}

		if(root == null){
			return;
		}

		// Confirming runs the OK handler, which moves this part to the end of the recent list.
		_selectedPart = root;
		okButton.onClick();
	}
}
