using UnityEngine;

public class Hole : MonoBehaviour
{
    public string			key;

    [HideInInspector]
    public GameObject		owner;

	// Use this for initialization
	void Awake ()
    {
	}

	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}
}
