/*
 * Holds a list entry whose name and image live in one GUIContent that ListView draws directly,
 * plus a tag for selection lookups and a filter key matched by ListView.SetFilter. The two filled
 * constructors chain to the default one so that content exists before it is filled.
 */
using UnityEngine;

[System.Serializable]
public class ListItem
{
    public string tag;
    public string filter = string.Empty;
    internal GUIContent _guiContent;

    public ListItem()
    {
        _guiContent = new GUIContent();
    }

    public ListItem(string name, Texture image, string tag)
        :this()
    {
        _guiContent.text = name;
        _guiContent.image = image;
        this.tag = tag;
    }

    public ListItem(string name, Texture image, string tag, string filter)
        :this()
    {
        _guiContent.text = name;
        _guiContent.image = image;
        this.tag = tag;
        this.filter = filter;
    }

    public string name
    {
        get
        {
            return _guiContent.text;
        }
        set
        {
            _guiContent.text = value;
        }
    }

    public Texture image
    {
        get
        {
            return _guiContent.image;
        }
        set
        {
            _guiContent.image = value;
        }
    }
}
