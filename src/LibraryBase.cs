using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 각 스타일 라이브러리의 기본이 됩니다.
/// 스타일 이름을 키로, 리소스를 밸류로 갖는 관계를 가지며 런타임 시 사용자가
/// 스타일 이름을 지정하게 되면 그에 대응되는 스타일을 리턴하도록 합니다.
/// 스타일은 Data와 Prefab으로 구성됩니다.
/// </summary>
[ExecuteInEditMode]
public abstract class LibraryBase<T> : SingletonBase<T> where T : SingletonBase<T>
{    
    [SerializeField]
    public List<StyleRef> styleDataList;

    public bool sortNow;

    protected override void OnUpdate()
    {        
        base.OnUpdate();

        if(sortNow)
        {
            sortNow = false;

            Sort();
        }
    }

    protected abstract StyleData FindStyle(string styleName);

    /// <summary>
    /// 해당 컨트롤의 스타일 정보를 얻기 위해 사용되는 메서드
    /// </summary>
    public abstract StyleData GetStyle(Component widget);

    /// <summary>
    /// Returns the first entry with a matching name. A missing entry or prefab is logged and gives
    /// null.
    /// </summary>
    protected GameObject _FindPrefab(string styleName)
    {
        var find = styleDataList.Find(x => x.nameKey == styleName);

        if (find == null || find.buttonPrefab == null)   
        {
            Debug.Log("해당 스타일의 Reference가 존재하지 않습니다. " + styleName);

            return null;
        }

        return find.buttonPrefab;
    }

    /// <summary>
    /// Unknown style names are ignored without changing the target.
    /// </summary>
    public void SetStyleByName(string styleName, GameObject targetObject)
    {
        StyleData style = FindStyle(styleName);

        if (style == null)
            return;

        SetStyle(style, targetObject);
    }

    /// <summary>
    /// Lookup is a linear Find, so sorting only tidies the inspector list.
    /// </summary>
    public void Sort()
    {
        styleDataList.Sort((a, b) => a.nameKey.CompareTo(b.nameKey));
    }

    public abstract void SetStyle(StyleData style, GameObject targetObject);
}
