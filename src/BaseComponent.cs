using UnityEngine;

public class BaseComponent : MonoBehaviour
{
    [HideInInspector]
    public int guid;
}
