/*
 * Holds a named set of key bindings, each pairing a key and its options with a function name and a
 * target object; it only stores data.
 */
using UnityEngine;
using System;

[Serializable]
public class Shortcut : MonoBehaviour
{
    public string shortcutName;
    public Unit[] units;

    [Serializable]
    public class Unit
    {
        public KeyCode key;
        public KeyOption keyOption;
        public KeyCombine combineOption;
        public string functionName;
        public GameObject target;
    }
}
