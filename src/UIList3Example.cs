/*
 * A coroutine adds 50 rows to each list, binding the index, short date and short time. It yields a
 * frame once the work since the last yield takes at least one deltaTime, then refreshes and logs
 * each list.
 */
using UnityEngine;
using System.Collections;

public class UIList3Example : MonoBehaviour {

	public UIList3[] lists;
	
	IEnumerator Start()
	{
		float time = Time.realtimeSinceStartup;
		
		foreach( UIList3 list in lists )
		{
			for( int i=0; i<50; ++i )
			{
				DataListItem data = new DataListItem(4);
				
				data.attributes[0] = i;
				data.attributes[1] = System.DateTime.Now.ToShortDateString();
				data.attributes[2] = System.DateTime.Now.ToShortTimeString();
				
				list.AddItem();
				
				list.Bind( i, data);
				
				if( Time.realtimeSinceStartup-time >= Time.deltaTime )
				{
					time = Time.realtimeSinceStartup;
					yield return null;		
				}
			}
			
			list.Refresh();
			UILogger3.Debug ("다음 리스트의 아이템 로드를 완료하였습니다. : " + list.GetInstanceID());
		}
		
		
	}
}
