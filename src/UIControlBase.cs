using UnityEngine;

/// <summary>
/// Base of the UI controls that sit on a background sprite inside a Window. The Unity messages
/// call the abstract steps.
/// </summary>
[ExecuteInEditMode]
public abstract class UIControlBase : MonoBehaviour
{
	/// <summary>
	/// Scale that hides a shape without deactivating it.
	/// </summary>
	protected static Vector3 hideSizeVector = new Vector3(0f, 0f, 1f);

	public UISprite background;

	Window _window;

	/// <summary>
	/// The nearest Window on this object or above it, looked up once; null when there is none.
	/// </summary>
	public Window window
	{
		get
		{
			if (_window == null)
			{
				_window = Window.FindWindow(transform);
			}
			return _window;
		}
	}

	/// <summary>
	/// Active in the hierarchy, and its window (when it has one) is open.
	/// </summary>
	public bool IsOpened
	{
		get
		{
			return gameObject.activeInHierarchy && (window == null || window.IsOpened);
		}
	}

	/// <summary>
	/// The background's local scale, which is the control's size in scene units.
	/// </summary>
	public Vector2 Size
	{
		get
		{
			return background.transform.localScale;
		}
	}

	void Awake()
	{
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

	void LateUpdate()
	{
		OnLateUpdate();
	}

	protected abstract void OnAwake();
	protected abstract void OnStart();
	protected abstract void OnUpdate();
	protected abstract void OnLateUpdate();

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void OnDrawGizmos()
	{
	}

	protected virtual void OnRefresh()
	{
		Refresh();
	}

	/// <summary>
	/// Looks the window up again, so a control moved under another window follows it.
	/// </summary>
	public virtual void Refresh()
	{
		_window = Window.FindWindow(transform);
	}
}
