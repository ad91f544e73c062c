using UnityEngine;

/// <summary>
/// Base of the components that exist once in a scene. Instance is set in Awake, before OnAwake
/// runs; asked before that, it looks the object up (a subclass counts) and is null when there is
/// none.
/// </summary>
public abstract class SingletonBase<T> : MonoBehaviour where T : SingletonBase<T>
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this as T;

		OnAwake();
	}

	void Start()
	{
		OnStart();
	}

	void Update()
	{
		OnUpdate();
	}

	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnApplicationQuit()
	{
	}
}
