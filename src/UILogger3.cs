using UnityEngine;
using System;

public class UILogger3 : SingletonBase<UILogger3>
{
	// 테스트 어플리케이션 : 라인 갯수을 20으로 고정시킴
	public int maxLineCount = 20;
	
	public UIList3 list;
	
	protected override void OnAwake()
	{
		base.OnAwake();
	}
	
	protected override void OnStart()
	{
		base.OnStart();
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate ();
	}
	
	public void Log (Color color, string tag, string message)
	{
		// Each entry stays one row, so newlines become spaces.
		message = message.Replace('\n', ' ');

		DataListItem data = new DataListItem (3);
		
		data.attributes[0] = tag;
		data.attributes[1] = System.DateTime.Now.ToLongTimeString();
		data.attributes[2] = message;
		
		// 3. UIList에 UIListItem을 추가한다.
		UIListItem3 item = list.AddItem ();
		
		// Only the tag column is colored.
		UILabel tagLabel = item.GetRowWidget(0) as UILabel;
		tagLabel.color = color;
		
		// 4. UIList에 데이터를 갱신한다.
		list.Bind(list.ItemCount-1, data);
		
		// 테스트 어플리케이션 : 라인갯수를 20개로 한정시킴
		if (list.ItemCount > maxLineCount)
		{
			// 5. ItemIndex는 0 부터 시작되고 가장 오래된 데이터를 순차적으로 지움(먼저 앞에데이터 삭제 시, 자동으로 앞으로 이동된다.)
			list.Delete(0);
		}
		
		// 6. UIList를 갱신한다.
		list.Refresh();
		// Scrolls so the last few rows show, then selects the newest one.
		list.FocusByFloatIndex(list.ItemCount - 3); // Focus Repostion
		list.PickLastItem(SelectedState.Selected1); // Select Last Item 
	}

	public static void Debug (object message)
	{
		if (SingletonBase<UILogger3>.Instance != null)
		{
			SingletonBase<UILogger3>.Instance.Log (new Color32(200, 200, 255, 255), "ASSERT", message.ToString());
		}
	}
}
