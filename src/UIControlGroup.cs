/*
 * A group of controls under a window, which must not contain windows itself. Refresh records which
 * direct children carry an items-root control. Open then activates every child and also sends Open
 * to the recorded ones. Refresh has to run first; until it does, the list is empty and no child
 * receives Open.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIControlGroup : MonoBehaviour
{
    public bool refreshNow;

    [SerializeField]
    List<Transform> _itemsRootTransformList = new List<Transform>();

    void Update()
    {
       
    }

    public void Open()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);

            // Children not in the list are still activated; only the recorded ones also get the
            // Open message, and any without an Open method are ignored.
            if(_itemsRootTransformList.Contains(child))
            {
                child.gameObject.SetActive(true);
                child.SendMessage("Open", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                child.gameObject.SetActive(true);
            }
        }       
    }

    public void Refresh()
    {
        refreshNow = false;

        _WatchChildWindow();
    }

    void _WatchChildWindow()
    {
        _itemsRootTransformList.Clear();

        for (int i = 0; i < transform.childCount; )
        {
            var child = transform.GetChild(i);

            if (child.GetComponent<Window>() != null)
            {
                // A child window is only reported as an error and is still scanned below.
                Debug.LogError("해당 그룹 하위에는 Window가 존재할 수 없습니다.");
            }

            UIItemsRootControl irc = child.GetComponent<UIItemsRootControl>();
            if (irc != null)
            {
                _itemsRootTransformList.Add(irc.transform);
            }

            i++;
        }
    }    
}
