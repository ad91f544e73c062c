/*
 * Edits the robot's name, author and description in a window. Three cached strings, loaded from
 * Robot.Instance by ResetData, fill the editors when the window opens. OK copies the editors into
 * the cache, writes any difference back to Robot.Instance and sets _changed. Cancel restores the
 * editors from the cache. A label prompts for a name while it is empty and is cleared once the
 * name editor has focus.
 */
using UnityEngine;

public class RobotInfo : SingletonBase<RobotInfo>
{
	private Window _window;
	private string _name;
	private string _author;
	private string _desc;

	public UITexture _image;
	public UITextEditor2 _nameEditor;
	public UITextEditor2 _authorEditor;
	public UITextEditor2 _descEditor;
	public UILabel _InputLabel;

	/// <summary>
	/// Set only by OK when a field differs, and cleared by ResetData.
	/// </summary>
	[HideInInspector]
	public bool _changed;
	private bool mLocStart = false;

	protected override void OnAwake ()
	{
		if (_window == null)
		{
			_window = GetComponent<Window> ();
		}
		if (_window != null)
		{
			_window.onOpen = null;
			_window.onOpen += () =>
			{
				if (_nameEditor != null)
				{
					_nameEditor.SetText (_name);

					CheckInputMessage();
					
				}
				if (_authorEditor != null)
				{
					_authorEditor.SetText (RobotAuthor);
				}
				if (_descEditor != null)
				{
					_descEditor.SetText (RobotDescription);
				}
			};
			_window.onOK = null;
			_window.onOK += () =>
			{
				if (_nameEditor != null)
				{
					_name = _nameEditor.Text;
				}
				if (_authorEditor != null)
				{
					_author = _authorEditor.Text;
				}
				if(_descEditor != null)
				{
					_desc = _descEditor.Text;
				}

				// The getters turn null into empty, so a null field on the robot compares unequal
				// to an empty editor and counts as a change.
				if(Robot.Instance.name != RobotName || Robot.Instance.author != RobotAuthor || Robot.Instance.description != RobotDescription)
				{
					Robot.Instance.name = RobotName;
					Robot.Instance.author = RobotAuthor;
					Robot.Instance.description = RobotDescription;
					_changed = true;
				}
			};
			_window.onCancel = null;
			_window.onCancel += () =>
			{
				if (_nameEditor != null)
				{
					_nameEditor.SetText(_name);
				}
				if(_authorEditor != null)
				{
					_authorEditor.SetText(_author);
				}
				if(_descEditor != null)
				{
					_descEditor.SetText(_desc);
				}
			};
		}

		// The cache starts from Robot.Instance, so the first open shows the robot's current
		// values.
		ResetData ();
	}

	/// <summary>
	/// An empty name shows the prompt. Otherwise the label gets the no-text key, which is localized
	/// only from the second such call on because mLocStart is set after the first. Localizing
	/// happens only when the localizer's object is active in the hierarchy.
	/// </summary>
	private void CheckInputMessage()
	{
		if (string.IsNullOrEmpty (_name) && _InputLabel != null)
		{
			_InputLabel.text = "Input robot name";
			
			UIChangableLocalize localize = _InputLabel.GetComponent<UIChangableLocalize>();
			if (localize != null && localize.gameObject.activeInHierarchy)
			{
				localize.Localize();
			}
		}
		else if (_InputLabel != null)
		{
			_InputLabel.text = "@no_text";

			if(mLocStart)
			{
				UIChangableLocalize localize = _InputLabel.GetComponent<UIChangableLocalize>();
				if (localize != null && localize.gameObject.activeInHierarchy)
				{
					localize.Localize();
				}
			}
			mLocStart = true;
		}
	}
	
	protected override void OnStart ()
	{
	}

	protected override void OnUpdate ()
	{
		// Runs every frame, so focusing the name editor replaces any label text with the no-text
		// key right away.
		if (UITextEditor2.FocusedTextEditor == _nameEditor && _InputLabel != null &&
		    !string.IsNullOrEmpty (_InputLabel.text))
		{
			_InputLabel.text = "@no_text";
			
			UIChangableLocalize localize = _InputLabel.GetComponent<UIChangableLocalize>();
			if (localize != null && localize.gameObject.activeInHierarchy)
			{
				localize.Localize();
			}
		}
	}

	public void ResetData ()
	{
		_name = Robot.Instance.name;
		_author = Robot.Instance.author;
		_desc = Robot.Instance.description;
		_changed = false;
	}

	/// <summary>
	/// Returns an empty string in place of null, so callers never receive null.
	/// </summary>
	public string RobotName
	{
		get { 
			if (!string.IsNullOrEmpty(_name))
			{
				return _name;
			}
			else
			{
				return string.Empty;
			}
		}
	}

	public string RobotAuthor 
	{
		get 
		{ 
			if (!string.IsNullOrEmpty(_author))
			{
				return _author;
			}
			else
			{
				return string.Empty;
			}
		}
	}

	public string RobotDescription 
	{
		get 
		{ 
			if (!string.IsNullOrEmpty(_desc))
			{
				return _desc;
			}
			return string.Empty;
		}
	}
}
