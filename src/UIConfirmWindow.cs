/*
 * Window subclass that only adds a text viewer reference.
 */
using UnityEngine;

public class UIConfirmWindow : Window
{
    public UITextViewer textViewer;    
}
