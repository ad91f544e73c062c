/*
 * Keeps an ArrayList of members, created in Awake, and on VisibleChanged sets each direct child's
 * BaseObject selectable flag to the opposite of the group's own visible flag.
 */
using System.Collections;
using UnityEngine;

public class Group : BaseComponent
{
    public ArrayList GroupMember;

    void Awake()
    {
        GroupMember = new ArrayList();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void VisibleChanged()
    {
        BaseObject group = GetComponent<BaseObject>();
        foreach (Transform t in transform)
        {
            BaseObject obj = t.GetComponent<BaseObject>();
            if (obj != null)
            {
                obj.selectable = ! group.visible;
            }
        }
    }
}
