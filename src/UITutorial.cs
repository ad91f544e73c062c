/*
 * Keeps tutorial pages as children of a window and shows one at a time. On awake, every child
 * except the window background is hidden, indexed by name and moved under standBy, and then the
 * window is closed. OpenByName puts the current page back under standBy, moves the named page into
 * the window and opens the window centered.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITutorial : SingletonBase<UITutorial>
{
    public Window window;
    public Transform standBy;

    public GameObject currentTutorial;

    Dictionary<string, GameObject> tutorialTable = new Dictionary<string, GameObject>();

    protected override void OnAwake()
    {
        base.OnAwake();

        var tr = window.transform;

        var background = window.background.gameObject;

        for (int i = 0; i < tr.childCount; i++)
        {
            var child = tr.GetChild(i).gameObject;

            if (child == background)
                continue;

            child.SetActive(false);

            // Two children with the same name make Add throw, which stops the setup.
            tutorialTable.Add(child.name, child);
        }

        foreach (var tutorial in tutorialTable.Values)
        {
            tutorial.transform.parent = standBy;
        }

        window.Close();
    }

    public void OpenByName(string name)
    {
        if(currentTutorial != null)
        {
            currentTutorial.SetActive(false);
            currentTutorial.transform.parent = standBy;
        }

        // An unknown name throws KeyNotFoundException. The page arrives still inactive;
        // Window.Open activates it because Open turns on every inactive child.
        currentTutorial =  tutorialTable[name];
        currentTutorial.transform.parent = window.transform;

        window.OpenAtCenter();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
}
