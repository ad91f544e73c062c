/*
 * Manages UIListItem3 rows held in the inherited items collection, where after every sort a row's
 * ItemID equals its index. Rows are created with AddItem or InsertEmptyItem, filled with Bind or
 * SetColumns, and removed with Delete. Inserting, deleting and dragging re-sort the rows by local
 * position, renumber the IDs in that order and reposition each row by ID. Initialization instead
 * adopts existing child rows and orders them by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Debug = UnityEngine.Debug;

[ExecuteInEditMode]
public class UIList3 : UIItemsRootControl
{	
	/// <summary>
	/// An index at or past ItemCount logs an error and returns, so the row must already exist, for
	/// example through AddItem.
	/// </summary>
	public void Bind(int itemIndex, DataListItem data)
	{
		if ( itemIndex >= ItemCount )
		{
			Debug.LogError("UIListItem을 먼저 생성하세요. index : " + itemIndex + ", itemsCount :" + ItemCount);
			return;
		}
		
		items[itemIndex].SetData(data);	
	}
	
	
	public UIListItem3 AddItem()	//AddItem으로 아이템을 생성하였다면 나머지 작업을 잊지마시고 할 것.
	{
		UIListItem3 item = _AddItemBase() as UIListItem3;
	
		return RegisterItem(item, true);
	}
	
	/// <summary>
	/// The ID is taken from ItemCount before the row joins items, and the row starts hidden;
	/// repositeNow false skips positioning, which _InitializeDataList relies on because _SortByName
	/// repositions every row afterwards.
	/// </summary>
	public UIListItem3 RegisterItem(UIListItem3 item, bool repositeNow)
	{
		item.ItemID = ItemCount;
		item.itemsRootControl = this;
		
		items.Add(item);
		
		item.SetActive(false);
		
		if( repositeNow )
		_RepositeItem(item);
		
		
		_RefreshScrollbar();

		return item;
	}
	
	// itemIndex는 기준이 되는 index로 기존의 UIListItem이 하나 추가되어 insert됩니다.
	public UIListItem3 InsertEmptyItem(int itemIndex)
	{
		UIListItem3 item = _AddItemBase() as UIListItem3;
		
		item.itemsRootControl = this;
		
		// The new row is placed one unit right of (horizontal) or below (vertical) the position
		// computed for itemIndex, so the position sort puts it directly after that row. It has no
		// ID until that sort renumbers everything.
		Vector3 offset = _CalcPos(itemIndex);
		switch(direction)
		{
		case Direction.Horizontal : offset += Vector3.right; break;
		case Direction.Vertical : offset += Vector3.down; break;
		}

		item.transform.localPosition = offset;
		
		items.Add(item);
		
		
		item.SetActive(false);
		
		_SortByPosition(null);
		_RefreshScrollbar();
		return item;
	}	

	public void Delete(int itemIndex)
	{
		// The row is found by ID and dropped from the picked set, the list and the scene. The
		// re-sort then moves every later row up one ID, and all remaining rows are deactivated
		// before the view is refocused at index 0.
		UIItemBase item = FindItemByID(itemIndex);
		
		if( _pickedItems.Contains(item) )
		{
			_pickedItems.Remove(item);
		}
		
		items.Remove(item);
		
		Destroy(item.gameObject);
		
		_SortByPosition(null);
		
		foreach( UIItemBase item2 in items)
		{
			item2.SetActive(false);
		}
		
		FocusByFloatIndex(0f);		
	}
	
	public void Delete()
	{
		Delete(PickedItems);
	}
	
	public void Delete(List<UIItemBase> removeList)
	{
		List<int> IDList = new List<int>();
		
		for( int i=0, max=removeList.Count; i<max; ++i )
		{
			IDList.Add(removeList[i].ItemID);	
		}
		
		if( IDList.Count > 1)
			IDList.Sort();
			
		// IDs are deleted from highest to lowest because each Delete(int) renumbers the rows, and
		// removing a later row never shifts an earlier one; with IDs 2 and 5, deleting 5 first
		// leaves the other row still at ID 2.
		for( int i=IDList.Count-1; i>=0;--i )
		{
			Delete(IDList[i]);	
		}
	}
	
	public override void AutoScroll()
	{
		UIItemBase pickedItem = PickedItem;
		
		if( pickedItem != null )
		{
			// 이 위치에 세팅한 이유는 여러 UIList를 사용 할 때 시점 문제로 Update 호출 시 PickLastItem한 아이템이 Update순서가 뒤로 밀려
			//  그릴 수가 없었기 때문이다.
			if( pickedItem.Active == false || panel.IsVisible(pickedItem.transform.position) == false)
			{		
				// The focus starts about half of ToleranceCount before the picked row; with ItemID
				// 30 and ToleranceCount 10 it is 30 - 5 + 1 = 26.
				int offsetIndex = pickedItem.ItemID - (int)(ToleranceCount*0.5f)+1;
				FocusByFloatIndex(offsetIndex);
			}
		}
	}
	
	public override UIItemBase FindItemByDirectionPosition(float directionPosition)
	{
		float gapsize = _ItemGapsize;
		
		// Adding half a gap rounds to the nearest slot: with a gap of 40, position 55 gives
		// floor(75/40) = 1, and position -25 gives -1, which returns null.
		int index = Mathf.FloorToInt((directionPosition+gapsize*0.5f)/gapsize);
		return index < 0 ? null : index >= ItemCount ? null : items[index];
	}
	
	protected override void _InitializeDataList()
	{
		items = new List<UIItemBase>();
				
		for (int i = 0; i < itemsRoot.childCount; i++)
		{
			// Children without a UIListItem3 component are skipped.
			UIListItem3 item = itemsRoot.GetChild(i).GetComponent<UIListItem3>();
			if( item != null )
			RegisterItem(item,false);
		}
		
		_SortByName();
		
		
	}
	
	// 이름으로 정렬합니다.
	protected void _SortByName()
	{
		Debug.Log("_SortByName");
		
		// string.CompareTo compares characters, not numbers, so "Item10" sorts before "Item2".
		items.Sort(delegate(UIItemBase item1, UIItemBase item2)
		{
			return item1.name.CompareTo(item2.name);
		});
		
		for( int i=0; i<items.Count; ++i)
		{
			items[i].ItemID = i;	
		}
		
		for(int i=0; i<items.Count;++i)
		{
			RepositeByID(i);	
		}
	}
	
	// 위치로 정렬하며 드래그하는 아이템들을 제외시키고 정렬합니다.
	protected override void _SortByPosition(List<UIItemBase> dragItems)
	{
		// _DrugItems를 제외시키고 어디서 드래그 놓여지든 간에 앞쪽으로 옮겨서 정렬합니다.
		
		if( dragItems != null )
		{
			// Dragged rows are stacked from the pressed row's position, each one unit further
			// along the direction, so the sort keeps them adjacent and in drag-list order.
			Vector3 localPosition = _DownItem.transform.localPosition;
			foreach( UIItemBase item in dragItems)
			{
				item.transform.localPosition = localPosition;
				
				switch(direction)
				{
				case Direction.Horizontal : localPosition += Vector3.right*1f; break;
				case Direction.Vertical : localPosition += Vector3.down*1f; break;
				}
			}
		}

		
		switch(direction)
		{
		case Direction.Horizontal :
			{
				items.Sort(delegate(UIItemBase item1, UIItemBase item2)
				{
					if( item1.transform.localPosition.x == item2.transform.localPosition.x )
					{
						return item2.transform.localPosition.y.CompareTo(item1.transform.localPosition.y);
					}
						
					return item1.transform.localPosition.x.CompareTo(item2.transform.localPosition.x);
					
				});	
			}
			break;
		case Direction.Vertical :
			{
				items.Sort(delegate(UIItemBase item1, UIItemBase item2)
				{
					if( item1.transform.localPosition.y == item2.transform.localPosition.y )
					{
						// order는 원점에서 가까운 순서를 앞으로 배치합니다.
						return item1.transform.localPosition.x.CompareTo(item2.transform.localPosition.x);
					}
						
					return -item1.transform.localPosition.y.CompareTo(item2.transform.localPosition.y);
				});
			}
			break;
		}
	
		for( int i=0; i<items.Count; ++i)
		{
			items[i].ItemID = i;
		}	
		
		for( int i=0; i<items.Count; ++i)
		{
			RepositeByID(i);	
		}		
	}
		
	protected override void _PasteProcess()
	{
		base._PasteProcess();
		
		// When the counts are equal, each copied entry goes to the picked row at the same
		// position. The rows are kept in pastedItems so they can be picked again after
		// ResetPickedItems.
		if( _copiedData.Count == PickedItems.Count )
		{
			// 리스트 아이템마다 1 : 1 대응
			
			List<UIItemBase> pastedItems = new List<UIItemBase>();
			
			for( int i=0; i<_copiedData.Count; ++i)
			{
				PickedItems[i].Paste(_copiedData[i]);
				
				pastedItems.Add(PickedItems[i]);
			}
			
			UpdateItems();
			ResetPickedItems();
			
			for( int i=0; i<pastedItems.Count; ++i)
			{
				ForcePick(pastedItems[i], SelectedState.Selected1);
			}
		}
		else
		{
			// Otherwise entries fill consecutive rows from the lowest picked ID: with 10 rows,
			// lowest ID 7 and 5 entries, length is 10 and rows 7 to 9 receive entries 0 to 2.
			int minItemID = int.MaxValue;
			
			foreach(UIItemBase item in PickedItems)
			{
				minItemID = item.ItemID < minItemID ? item.ItemID : minItemID;
			}
			
			// length+minItemID이 ItemCount보다 크면 ItemCount까지만.
			int length = ItemCount < _copiedData.Count + minItemID ? ItemCount : _copiedData.Count + minItemID;
			
			for( int i=minItemID; i<length; ++i)
			{
				items[i].Paste(_copiedData[i-minItemID]);
			}
			
			UpdateItems();
			ResetPickedItems();
			
			for( int i=minItemID; i<length; ++i)
			{
				ForcePick(items[i], SelectedState.Selected1);
			}
			
		}
	
		
		
	}
	
	public object[] GetColumns(int columnsIndex)
	{
		object[] columns = new object[ItemCount];
		
		for( int i=0; i<ItemCount; ++i)
		{
			columns[i] = items[i].GetData().attributes[columnsIndex];
		}
		
		return columns;
	}
	
	public T[] GetColumns<T>(int columnsIndex)
	{
		T[] columns = new T[ItemCount];
		
		for( int i=0; i<ItemCount; ++i)
		{
			columns[i] = (T)items[i].GetData().attributes[columnsIndex];
		}
		
		return columns;
	}
	
	public void SetColumns(int columnsIndex, object[] dataArray)
	{
		// dataArray is indexed by row and only enabled rows are written. Any exception ends the
		// loop with the earlier rows already updated, and only columnsIndex is logged.
		try
		{
			
			for( int i=0; i<ItemCount; ++i)
			{
				if(items[i].IsEnabled)
				{
					items[i].SetData(columnsIndex, dataArray[i]);
				}
			}
			
		}
		catch(Exception)
		{
			Debug.LogError(columnsIndex);
		}
		
	}
	
	public void SetColumns<T>(int columnsIndex, T[] dataArray)
	{
		try
		{
			
			for( int i=0; i<ItemCount; ++i)
			{
				if(items[i].IsEnabled)
				{
					items[i].SetData(columnsIndex, dataArray[i]);
				}
			}
			
		}
		catch(Exception)
		{
			Debug.LogError(columnsIndex);
		}
		
	}
	
}
