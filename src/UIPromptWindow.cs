/*
 * Window subclass that adds references to a text editor and a text viewer.
 */
using UnityEngine;


public class UIPromptWindow : Window
{
    public UITextEditor textEditor;
    public UITextViewer textViewer;
}
