/*
 * Runs the editor screen for a robot design built from parts, fixers, cables, groups, holes and
 * ports, with Main, Assembly, History, Play and Preview modes. OnStartUI resolves cameras and
 * their components and resets the undo state. It also wires the object list, event list and
 * browser callbacks, then starts the update check, the temp-file check and any pending file open.
 * Each frame, OnUpdateUI repeats camera moves while a button is held and OnDraw refreshes the
 * selection panels and play progress from the selection fields. OnLateUpdate writes any requested
 * screenshot, and OnMouseDown grabs a gizmo axis and records the undo "From" state before a drag.
 * Setting Edited to true starts a temp-file save coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public partial class GUIMain2013 : GUIMainMiddle
{

	private GUIMain2013.Mode _currentMode;

	private string _currentFilePath = string.Empty;

	private float _unitRotAngle = 90f;

	public Window[] _helpWindow;

	public GalleryWindow _galleryWindow;

	public Window _robotInfoWindow;

	public Camera _3Dcamera;

	public Camera _2Dcamera;

	public Robot robot;

	public GizmoController gizmo;

	public ViewGizmo viewGizmo;

	public Texture groupIcon;

	public Texture moveIcon;

	public Texture hideIcon;

	public Texture rotateIcon1;

	public Texture rotateIcon2;

	public AudioClip tickSound;

	/// <summary>
	/// Backing flag for Edited; assigning it directly skips the temp save that the property starts.
	/// </summary>
	private bool _edited;

	private Vector3 _objectRotation = Vector3.zero;

	private bool _hided;

	private bool _eventEdited;

	private bool _displayGrid = true;

	private bool _magneticSnap = true;

	[SerializeField]
	protected float _pressSpeed = 0.1f;

	private GUIContent[] _guiMode;

	private Vector2 _scrollAssembly;

	private Vector2 _scrollHistory;

	private bool _objectSelectable;

	/// <summary>
	/// Holds the selected objects as BaseObject entries (OnMouseDown casts each one). It is created
	/// in OnStartUI, so it is null until that has run.
	/// </summary>
	private ArrayList _selectedObjects;

	private ArrayList _coSelectedObjects;

	private Part _addedPart;

	private Part _selectedPart;

	private Fixer _selectedFixer;

	private Cable _selectedCable;

	private Group _selectedGroup;

	private SnapPoint _selectedSnap;

	private Port _selectedPort;

	private CtrlTable _selectedTable;

	private AniSlideEvent _selectedEvent;

	private bool _visibleSelectedGUI;

	public UICommonButton _undoButton;

	public UICommonButton _redoButton;

	private Vector3 copiedPosition = Vector3.zero;

	private ViewGrid _viewGrid;

	public PartSelectWindow _partBrowser;

	public ConnectorSelectWindow _connectorBrowser;

	private OrbitControl _orbitControl;

	private AudioSource _soundPlayer;

	private AniEffect _animationEffector;

	public UITabButtonGroup _menuTab;

	public UITabButtonGroup _mainTab;

	public UITabButtonGroup _infoTab;

	private bool _isMoving;

	public UICommonButton[] _ShowAll;

	public Window _groupEditWindow;

	public GameObject[] _Disable;

	private Group _addedGroup;

	public Texture defaultImage;

	private float _basePlane;

	public UICheckbox[] _grids;

	private bool _groupEditing;

	public Transform _BaseTransform;

	public UILabel _OpenedFileName;

	public UITexture _InfoPreviewImage;

	public UIList3 _CategoryList;

	public UIList3 _PartsList;

	public LocalizedLabel _robotName;

	public UIList3 _ObjectList;

	private bool _menuClick;

	public Window _partInfo;

	public SelectionWindow _partWindow_Single;

	public SelectionWindow _partWindow_Multi;

	public SelectionWindow _partWindow_Group;

	public SelectionWindow _partWindow_Connect;

	public SelectionWindow _partWindow_SnapAndPort;

	private SelectionWindow[] _partWindows;

	public Window _hideObjectWindow;

	public Window _rotationWindow;

	public Window _hingeWindow;

	public UIAngleSlider _hingeAngle;

	public UINumericInput2[] _position;

	public UINumericInput2[] _rotation;

	public BottomUI _BottomAssembly;

	public BottomUI _BottomHistory;

	public UIPopupList _viewPopupAssembly;

	public UIPopupList _viewPopupHistory;

	private SelectionType _selState;

	public GUIMain2013.AddFlag _addFlag;

	public UIList3 _EventList;

	public Window _historyInfo;

	public SelectionWindow _historyWindow_event;

	public SelectionWindow _historyWindow_edit;

	public SelectionWindow _historyWindow_edited;

	private SelectionWindow[] _historyWindows;

	public GameObject buttonPrefab;

	/// <summary>
	/// Set to -1 in OnStartUI, meaning no event index yet.
	/// </summary>
	private int _prevEventIndex;

	/// <summary>
	/// ItemID of the last picked event-list item. The event list ignores a repeat pick of this ID,
	/// and _RestoreEventList uses it as an index into the list's items.
	/// </summary>
	private int _prevEventListID;

	private GUIMain2013.EventState _eventFlag;

	private SelectionType _eventSelection;

	public bool _playing;

	public UICommonButton _playButton;

	public UISlider _playSlider;

	public UILabel _currentLabel;

	public UILabel _countLabel;

	public SelectionWindow _playInfo;

	public UIPopupList _playSpeedPopup;

	private undoManager _undoManager;

	/// <summary>
	/// Undo and redo command lists; both start empty in OnStartUI, and their sizes are mirrored by
	/// UndoCount and RedoCount.
	/// </summary>
	private List<methodCommand> _commands;

	private List<methodCommand> _commandsRedo;

	private int _undoCount;

	private int _redoCount;

	private Vector3 _fromPosition;

	private Quaternion _fromRotation;

	private Vector3 _toPosition;

	private Quaternion _toRotation;

	private Soldier[] _army;

	private bool _undo;

	private BaseObject _undoBaseObject;

	/// <summary>
	/// Set to 50 in OnStartUI.
	/// </summary>
	private int _MaxUndoCount;

	/// <summary>
	/// Built in OnStartUI as "design.tmp" under Application.dataPath.
	/// </summary>
	private string tempFileName;

	private bool first = true;

	/// <summary>
	/// Every assignment of true starts a new _SaveTemp coroutine, even when the flag is already
	/// true; assigning false only clears the flag.
	/// </summary>
	private bool Edited
	{
		get
		{
			return this._edited;
		}
		set
		{
			if (value)
			{
				base.StartCoroutine(this._SaveTemp());
			}
			this._edited = value;
		}
	}

	public Part SelectedPart
	{
		get
		{
			return this._selectedPart;
		}
	}

	[HideInInspector]
	public SelectionType EventSelection
	{
		get
		{
			return this._eventSelection;
		}
		// Drag-and-drop and scrolling on the event list are turned off only while an event is
		// being edited; every other selection type turns them back on.
		set
		{
			this._eventSelection = value;
			if (this._eventSelection == SelectionType.EventEdited)
			{
				this._EventList.useDragdropOrScroll = false;
			}
			else
			{

				this._EventList.useDragdropOrScroll = true;
			}
		}
	}

	public int UndoCount
	{
		get
		{
			return this._undoCount;
		}
		// Assigning through this setter refreshes the undo and redo buttons; OnStartUI writes the
		// backing fields directly, so no refresh happens there.
		set
		{
			this._undoCount = value;
			this.UndoRedoButtonEnableCheck();
		}
	}

	public int RedoCount
	{
		get
		{
			return this._redoCount;
		}
		set
		{
			this._redoCount = value;
			this.UndoRedoButtonEnableCheck();
		}
	}

	/// <summary>
	/// Cached instance behind Main; it stays null until the first Main access finds an object in
	/// the scene.
	/// </summary>
	private static GUIMain2013 _main = null;

	public static GUIMain2013 Main
	{
		get
		{
			if (_main == null)
			{
				// FindObjectOfType returns null when no GUIMain2013 is in the scene; the error is
				// logged and null is returned.
				_main = FindObjectOfType(typeof(GUIMain2013)) as GUIMain2013;
				if (_main == null)
				{
					Debug.LogError("Problem during the creation of " + typeof(GUIMain2013).ToString());
				}
				// OnInitialized runs only on the first lookup, while the cached _main is null;
				// later accesses return the cached instance without initializing again.
				else
					_main.OnInitialized();
			}
			return _main;
		}
	}

	protected override void OnAwakeData()
	{
		base.OnAwakeData();
	}

	protected override void OnAwakeEvent()
	{
	}

	/// <summary>
	/// Checks for updates at most once per whole day. If the stored time is missing or can't be
	/// parsed, the check runs at once. For example, a last check 23 hours ago gives Days 0 and
	/// returns, while 25 hours ago gives Days 1 and checks again.
	/// </summary>
	private void AutoCheckForUpdates()
	{
		string lastCheckText = Configuration.GetValue("LastUpdateCheckTime");
		DateTime lastCheckTime;
		DateTime now = DateTime.Now;
		bool parsed = DateTime.TryParse(lastCheckText, out lastCheckTime);
		if (parsed)
		{
			TimeSpan elapsed = now - lastCheckTime;
			int days = elapsed.Days;
			if (days < 1)
			{
				return;
			}
		}
		SingletonBase<UpdateCheck>.Instance.CheckUpdate();
		// The time is stored before the result is inspected, so a check that finds nothing still
		// starts a new one-day wait.
		Configuration.SetValue("LastUpdateCheckTime", now.ToString());
		if (SingletonBase<UpdateCheck>.Instance.Update == UpdateCheck.UpdateCondition.UpdateAvailable)
		{
			confirmWindow.textViewer.Text = string.Format("A newer version of R+Design is available. Would you like to update?");
			// onOK is cleared before += so that repeated checks don't pile up several update
			// handlers on the shared confirm window.
			confirmWindow.onOK = null;
			confirmWindow.onOK += delegate()
			{
				if (!Application.isEditor)
				{
					SingletonBase<UpdateCheck>.Instance.ExecuteUpdate();
				}
				else
				{
					Debug.Log("Start Update");
				}
			};
			// Cancel handlers left over from other prompts are dropped, so cancelling just closes
			// the prompt.
			confirmWindow.onCancel = null;
			if (!confirmWindow.IsOpened)
			{
				confirmWindow.Open();
			}
			else
			{
				// When the confirm window is already open, its label is localized again instead of
				// reopening the window.
				confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
			}
		}
	}

	/// <summary>
	/// Manual check: unlike the startup check, it ignores the stored time and reports every
	/// outcome. An available update goes through the confirm window; every other result goes to the
	/// message window.
	/// </summary>
	private void CheckForUpdates()
	{
		SingletonBase<UpdateCheck>.Instance.CheckUpdate();
		string text = string.Empty;
		switch (SingletonBase<UpdateCheck>.Instance.Update)
		{
		case UpdateCheck.UpdateCondition.NoUpdate:
			text = string.Format("You already have the latest version.");
			break;
		case UpdateCheck.UpdateCondition.UpdateAvailable:
			text = string.Format("A newer version of R+Design is available. Would you like to update?");
			confirmWindow.textViewer.Text = text;
			confirmWindow.onOK = null;
			confirmWindow.onOK += delegate()
			{
				if (!Application.isEditor)
				{
					SingletonBase<UpdateCheck>.Instance.ExecuteUpdate();
				}
				else
				{
					Debug.Log("Start Update");
				}
			};
			if (!confirmWindow.IsOpened)
			{
				confirmWindow.Open();
			}
			// Returns so the message window below is not opened on top of the confirm prompt.
			return;
		case UpdateCheck.UpdateCondition.NotExistUpdator:
			text = string.Format("Failed to check for updates.");
			break;
		default:
			text = string.Format("Failed to check for updates.");
			break;
		}
		this.messageWindow.titleText.text = string.Format("Confirm Window");
		this.messageWindow.textViewer.Text = text;
		this.messageWindow.Open();
	}

	protected override void OnLoadUI()
	{
	}

	protected override void OnStartUI()
	{
		base.OnStartUI();
		// Cameras not assigned in the inspector fall back to the ones on the Root3D singleton.
		if (this._3Dcamera == null)
		{
			this._3Dcamera = SingletonBase<Root3D>.Instance.camera3D;
		}
		if (this._2Dcamera == null)
		{
			this._2Dcamera = SingletonBase<Root3D>.Instance.cameraUI;
		}
		// The selection lists are created here, so selection code depends on OnStartUI having run
		// first.
		this._selectedObjects = new ArrayList();
		this._coSelectedObjects = new ArrayList();
		if (this._3Dcamera != null)
		{
			// The grid, orbit control, audio and animation effect components are all taken from
			// the 3D camera; the grid origin is moved to the robot's position.
			this._viewGrid = this._3Dcamera.GetComponent<ViewGrid>();
			this._viewGrid.originOffset = this.robot.transform.position;
			this._orbitControl = this._3Dcamera.GetComponent<OrbitControl>();
			this._soundPlayer = this._3Dcamera.GetComponent<AudioSource>();
			this._animationEffector = this._3Dcamera.GetComponent<AniEffect>();
		}
		// Stores the camera's offset from the robot, with the look-at point at the robot's local
		// origin.
		this.robot.viewPos = this._orbitControl.transform.position - this.robot.transform.position;
		this.robot.viewLookAtPos = Vector3.zero;
		this.currentMode = GUIMain2013.Mode.Main;
		this._playing = false;
		this._basePlane = 0f;
		// Set through the property so that event-list drag-and-drop starts enabled.
		this.EventSelection = SelectionType.Event;
		this._centerToOrigin = false;
		// Open and save dialogs are keyed to the "dgn" extension.
		this._InitializeDialogThread(new WinformThread.KeyExtensionPair[]
		{
			new WinformThread.KeyExtensionPair
			{
				openKey = "Open",
				saveKey = "Save",
				extensions = new string[]
				{
					"dgn"
				}
			}
		});
		// The play-speed popup reports changes by sending "ChangePlaySpeed" to this GameObject,
		// and the slide show sends its messages here too.
		this._playSpeedPopup.eventReceiver = base.gameObject;
		this._playSpeedPopup.functionName = "ChangePlaySpeed";
		this.robot.aniSlideShow.messageObject = base.gameObject;
		this._prevEventIndex = -1;
		this._currentMove = GUIMain2013.CameraMove.None;
		this._undoManager = new undoManager();
		this._commands = new List<methodCommand>();
		this._commandsRedo = new List<methodCommand>();
		this._undoCount = 0;
		this._redoCount = 0;
		this._undo = false;
		this._undoBaseObject = null;
		this._MaxUndoCount = 50;
		if (this.robot != null)
		{
			// _BaseTransform becomes the robot's root; OnMouseDown passes it to GetFinalParent and
			// SetSnapTrigger as the top of the snap hierarchy.
			this._BaseTransform = this.robot.transform;
		}
		this._groupEditing = false;
		this._isMoving = false;
		this.takeHiResShot = false;
		this.screenshotNumber = 1;
		if (this._menuTab != null)
		{
			// Each callback is nulled before += so that running OnStartUI again leaves a single
			// handler.
			this._menuTab.onTab = null;
			this._menuTab.onTab += delegate(int index)
			{
				this.TabButtonEventHandler(index);
			};
		}
		// Each picked item's attributes[1] holds its BaseObject. The first picked item replaces
		// the selection and the rest are added to it: picking A, B and C selects A alone, then
		// adds B and C.
		this._ObjectList.onPick = null;
		this._ObjectList.onPick += delegate(UIItemBase itembase)
		{
			if (this._ObjectList.PickedItems.Count == 0)
			{
				return;
			}
			for (int i = 0; i < this._ObjectList.PickedItems.Count; i++)
			{
				DataListItem data = this._ObjectList.PickedItems[i].GetData();
				BaseObject baseObject = (BaseObject)data.attributes[1];
				if (i == 0)
				{
					this.SelectObject(baseObject, false);
				}
				else
				{
					this.SelectObject(baseObject, true);
				}
			}
		};
		this._ObjectList.onDoublePick = null;
		// A double-click selects a group alone and enters group editing; double-clicks on
		// non-group objects do nothing.
		this._ObjectList.onDoublePick += delegate(UIItemBase itembase)
		{
			DataListItem data = itembase.GetData();
			BaseObject baseObject = (BaseObject)data.attributes[1];
			Group group = baseObject.GetComponent<Group>();
			if (group != null)
			{
				this.SelectObject(baseObject, false);
				this.GroupEdit();
			}
		};
		this._EventList.onPick = null;
		// Re-picking the item that is already current is ignored, so no new pick or restore
		// coroutines start.
		this._EventList.onPick += delegate(UIItemBase itembase)
		{
			if (this._EventList.PickedItems.Count == 0)
			{
				return;
			}
			if (this._EventList.PickedItem.ItemID == this._prevEventListID)
			{
				return;
			}
			DataListItem data = this._EventList.PickedItem.GetData();
			AniSlideEvent evt = (AniSlideEvent)data.attributes[1];
			// The restore routine is built now with the old _prevEventListID, because its iterator
			// body runs later. _EventListPick updates that ID only when it actually runs, so the
			// restore still targets the previously picked item.
			base.StartCoroutine(this.OnNotSaveEvent(this._EventListPick(evt), this._RestoreEventList(this._prevEventListID)));
		};
		this._EventList.onDrop = null;
		// A direct assignment, so any earlier drop handler is replaced.
		this._EventList.onDrop = this.EventOnDrop;
		// The browsers' OK ends the add, change and attach jobs.
		this._partBrowser.onOK = this.AddPart;
		this._connectorBrowser.onOK = this.AddConnector;
		// The daily update check and the temp-file check both start on every UI start.
		this.AutoCheckForUpdates();
		this.tempFileName = string.Format("{0}/design.tmp", Application.dataPath);
		base.StartCoroutine(this._CheckTempFile());
		// A pending direct load is consumed once: the flag is cleared before the file is opened.
		if (this._directlyLoading)
		{
			this._directlyLoading = false;
			base.StartCoroutine(this.OpenFile(this._fileFullPath));
		}
	}

	private IEnumerator _RestoreEventList(int _id)
	{
		// Treats the stored ID as a position in the list's items. The initial -1, or an ID at or
		// past ItemCount, leaves the current pick unchanged.
		if (_id >= 0 && _id < this._EventList.ItemCount)
		{
			UIItemBase prev = this._EventList.items[_id];
			this._EventList.ResetPickedItems();
			prev.SelectedState = SelectedState.Selected1;
			this._EventList.PickedItems.Add(prev);
		}
		yield break;
	}

	/// <summary>
	/// Leaves an event edit in progress first, then records the new pick and moves the slide show
	/// to the event's index. It then selects the event's object together with the event and returns
	/// EventSelection to Event, which turns drag-and-drop back on.
	/// </summary>
	private IEnumerator _EventListPick(AniSlideEvent e)
	{
		if (this._eventEdited)
		{
			base.StartCoroutine(this._ExitEventEdit());
		}
		this._prevEventListID = this._EventList.PickedItem.ItemID;
		this.robot.aniSlideShow.currentIndex = e.Index;
		this.SelectObject(e.GetComponent<BaseObject>(), false, e);
		this.EventSelection = SelectionType.Event;
		yield break;
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		if (this._CameraMoveButtonPressed)
		{
			this._accumulatedTime += Time.deltaTime;
			// Holding a camera button does nothing until _pressSpeed seconds (0.1 by default) have
			// built up; after that, MoveCamera runs every frame. _accumulatedTime is not reset
			// here.
			if (this._accumulatedTime > this._pressSpeed)
			{
				this.MoveCamera();
			}
		}
	}

	private bool _isSelectChange;

	private bool takeHiResShot;

	private int screenshotNumber;

	private bool _centerToOrigin;

	private BaseObject _hidedObject;

	protected float _accumulatedTime;

	protected bool _CameraMoveButtonPressed;

	private GUIMain2013.CameraMove _currentMove;

	protected override void OnLateUpdate()
	{
		base.OnLateUpdate();
		// The shot is taken in late update, after the frame's other updates, and the gizmo is
		// cleared first so it doesn't show in the image.
		if (takeHiResShot)
		{
			this.gizmo.ClearObject();
			string folder = "Screenshot";
			string path = string.Empty;
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// The base name is _fileName when set, otherwise the opened-file label text;
			// screenshotNumber grows on each attempt, whether or not it is used.
			if (this._fileName.Length != 0)
			{
				path = folder + "/" + this._fileName + "_" + this.screenshotNumber++ + ".png";
			}
			else
			{
				path = folder + "/" + this._OpenedFileName.text + "_" + this.screenshotNumber++ + ".png";
			}
			// Probes names until an unused one is found. With _fileName "arm" and arm_1.png
			// present, arm_2.png is tried next; without a file name, the loop switches to
			// "Screenshot_N".
			while (File.Exists(path))
			{
				if (this._fileName.Length != 0)
				{
					path = folder + "/" + this._fileName + "_" + this.screenshotNumber++ + ".png";
				}
				else
				{
					path = folder + "/Screenshot_" + this.screenshotNumber++ + ".png";
				}
			}
			// The image is a fixed 1024 by 768, independent of window size.
			int width = 1024;
			int height = 768;
			Rect rect = this._3Dcamera.rect;
			// The viewport is widened to the whole target so the render fills the texture; the old
			// rect is put back after the read.
			this._3Dcamera.rect = new Rect(0f, 0f, 1f, 1f);
			// 24-bit depth buffer for the offscreen render.
			RenderTexture renderTexture = new RenderTexture(width, height, 24);
			this._3Dcamera.targetTexture = renderTexture;
			Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
			this._3Dcamera.Render();
			// ReadPixels copies from the active render texture, so it must be made active before
			// the read and released afterwards.
			RenderTexture.active = renderTexture;
			texture2D.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
			// Clearing the target texture sends the camera's output back to the screen before the
			// render texture is destroyed.
			this._3Dcamera.targetTexture = null;
			RenderTexture.active = null;
			UnityEngine.Object.Destroy(renderTexture);
			byte[] bytes = texture2D.EncodeToPNG();
			UnityEngine.Object.Destroy(texture2D);
			if (Application.isEditor)
			{
				File.WriteAllBytes(path, bytes);
				Debug.Log("Screenshot : " + path);
			}
			else
			{
				File.WriteAllBytes(path, bytes);
				Debug.Log("Screenshot : " + path);
			}
			this._3Dcamera.rect = rect;
			// Clearing the flag limits the capture to one image per request.
			this.takeHiResShot = false;
		}
	}

	protected override void OnDraw ()
	{
		// While the hinge window is open, every draw applies the slider's angle to the gizmo's
		// movable objects. _undo is combined with |=, so once one SlideMove returns true,
		// SaveTransform keeps running on each later draw until something else resets _undo.
		if(this._hingeWindow.IsOpened)
		{
			if(this.gizmo.MovableObjectCount != 0)
			{
				this._undo |= this.gizmo.SlideMove(this._hingeAngle.Degree);
				if(this._undo)
				{
					this.gizmo.SaveTransform();
				}
			}
		}
	
		// Mouse input is re-enabled on each draw; Play mode below can turn it off again for this
		// draw.
		this._mouseInput = true;
    
        if(this._ShowAll != null)
	    {
	        // While objects are hidden, each active Show All button gets its label and tooltip, is
	        // enabled and is localized again; inactive buttons are skipped. Otherwise every button
	        // is blanked and disabled.
	        if(this._hided)
	        {
	            foreach(UICommonButton button in this._ShowAll)
	            {
	                if(!button.gameObject.activeInHierarchy)
	                {
	                    continue;
	                }
	                button.label.text = "Show All";
                    button.tooltipText = "Show all robot";
	                button.IsEnabled = true;
	                UIChangableLocalize cl = button.label.GetComponent<UIChangableLocalize>();
	                if(cl != null && cl.gameObject.activeInHierarchy == true)
	                {
	                    cl.Localize();
	                }
	            }
	        }
	        else
	        {
	            foreach(UICommonButton button in this._ShowAll)
	            {
	                button.label.text = string.Empty;
                    button.tooltipText = string.Empty;
	                button.IsEnabled = false;
	            }
	        }
	    }
	
	    // Every listed object is deactivated on each draw, so anything that turns one on is undone
	    // by the next draw.
	    if(this._Disable != null)
	    {
	        for(int i = 0; i < this._Disable.Length; ++i)
	        {
                if(this._Disable[i].activeSelf)
                {
		          this._Disable[i].SetActive(false);
                }
	        }
	    }
	
	    if(this.currentMode == Mode.Play)
	    {
	        // Mouse input stays blocked while the slide show is playing.
	        _mouseInput = !this.robot.aniSlideShow.playing;
	        if(this._currentLabel != null)
	        {
	            // Progress counts against currentIndex: with eventCount 10 and currentIndex 3, the
	            // current label shows 7, the slider sits at 7 of 10 and the count label shows 11.
	            this._currentLabel.text = (this.robot.aniSlideShow.eventCount - this.robot.aniSlideShow.currentIndex).ToString();
	        }
	        if(this._countLabel != null)
	        {
	            this._countLabel.text = (this.robot.aniSlideShow.eventCount+1).ToString();
	        }
	        float sliderMax = this.robot.aniSlideShow.eventCount;
	        float sliderValue = sliderMax - this.robot.aniSlideShow.currentIndex;
	        this._playSlider.MoveThumb(sliderValue, sliderMax);
	        // The done flag is consumed here, so StopSlideShow runs once per completed playback.
	        if(this.robot.aniSlideShow._playDone)
	        {
	            this.robot.aniSlideShow._playDone = false;
	            this.StopSlideShow();
	        }
	    }
	
	    if(this._visibleSelectedGUI)
	    {
			// In Assembly mode the panel is rebuilt only after a selection change, and
			// _isSelectChange is cleared at the end. The History and Play branches refresh on
			// every draw.
			if(this.currentMode == Mode.Assembly && this._isSelectChange)
			{
		        if(this._selectedPart != null || this._selectedGroup != null)
		        {
		            // Priority is by type: more than one selected object with a part or group
		            // gives MultiPart, then a single part, then a group. Multi selections pass
		            // null to GetTransform, while single ones pass the selection list.
		            if(this._selectedObjects.Count > 1)
		            {
		                this._BottomAssembly._image = this.defaultImage;
		                this._BottomAssembly._name = "Parts : " + this._selectedObjects.Count;
		                this._selState = SelectionType.MultiPart;
		                this.GetTransform(null);
		                this._BottomAssembly.Open(this._selState);
		            }
		            else if(this._selectedPart != null)
		            {
		                this._BottomAssembly._image = this._selectedPart.image;
		                this._BottomAssembly._name = this._selectedPart.name;
		                this._selState = SelectionType.SinglePart;
		                this.GetTransform(this._selectedObjects);
		                this._BottomAssembly.Open(this._selState);
		            }
		            else if(this._selectedGroup != null)
		            {
		                this._BottomAssembly._image = this.groupIcon;
		                this._BottomAssembly._name = this._selectedGroup.name;
		                this._selState = SelectionType.Group;
		                this.GetTransform(this._selectedObjects);
		                this._BottomAssembly.Open(this._selState);
		            }
		        }
		        else if(this._selectedFixer != null)
		        {
		            // Exactly one selected fixer gives SingleFixer; any other count is shown as
		            // MultiFixer.
		            if(this._selectedObjects.Count == 1)
		            {
		                this._BottomAssembly._image = this._selectedFixer.image;
		                this._BottomAssembly._name = this._selectedFixer.name;
		                this._selState = SelectionType.SingleFixer;
		                this.GetTransform(null);
		                this._BottomAssembly.Open(this._selState);
		            }
		            else
		            {
		                this._BottomAssembly._image = this.defaultImage;
		                this._BottomAssembly._name = "Fixers";
		                this._selState = SelectionType.MultiFixer;
		                this.GetTransform(null);
		                this._BottomAssembly.Open(this._selState);
		            }
		        }
		        else if(this._selectedCable != null)
		        {
		            if(this._selectedObjects.Count == 1)
		            {
		                this._BottomAssembly._image = this._selectedCable.image;
		                this._BottomAssembly._name = this._selectedCable.name;
		                this._selState = SelectionType.SingleCable;
		                this.GetTransform(null);
		                this._BottomAssembly.Open(this._selState);
		            }
		            else
		            {
		                this._BottomAssembly._image = this.defaultImage;
		                this._BottomAssembly._name = "Cables";
		                this._selState = SelectionType.MultiCable;
		                this.GetTransform(null);
		                this._BottomAssembly.Open(this._selState);
		            }
		        }
		        else if(this._selectedSnap != null)
		        {
		            if(this._selectedObjects.Count == 1)
		            {
		                if(this._partWindow_SnapAndPort != null)
		                {
		                    // A hole's snap sits under a Hole whose owner is a Part or, failing
		                    // that, a Fixer. Button 1 (Attach) follows CheckHolesToAttach, and
		                    // button 2 (Move) is disabled for a single hole.
		                    Hole h = this._selectedSnap.transform.parent.GetComponent<Hole>();
		                    Part p = h.owner.GetComponent<Part>();
		                    if(p != null)
		                    {
		                        this._BottomAssembly._image = p.image;
		                        this._BottomAssembly._name = p.name;
		                    }
		                    else
		                    {
		                        Fixer f = h.owner.GetComponent<Fixer>();
		                        this._BottomAssembly._image = f.image;
		                        this._BottomAssembly._name = f.name;
		                    }
		                    if(this.CheckHolesToAttach())
		                    {
		                        this._partWindow_SnapAndPort._buttons[1].tooltipText = "Attach";
		                        this._partWindow_SnapAndPort._buttons[1].IsEnabled = true;
		                    }
		                    else
		                    {
		                        this._partWindow_SnapAndPort._buttons[1].IsEnabled = false;
		                    }
		                    this._partWindow_SnapAndPort._buttons[2].IsEnabled = false;
		                    this._selState = SelectionType.SingleHole;
		                    this.GetTransform(null);
		                    this._BottomAssembly.Open(this._selState);
		                }
		            }
		            else
		            {
		                if(this._partWindow_SnapAndPort != null)
		                {
		                    this._BottomAssembly._image = this.defaultImage;
		                    this._BottomAssembly._name = "Holes : " + this._selectedObjects.Count;
		                    if(this.CheckHolesToAttach())
		                    {
		                        this._partWindow_SnapAndPort._buttons[1].tooltipText = "Attach";
		                        this._partWindow_SnapAndPort._buttons[1].IsEnabled = true;
		                    }
		                    else
		                    {
		                        this._partWindow_SnapAndPort._buttons[1].IsEnabled = false;
		                    }
		                    // Move is enabled when the selected holes are movable.
		                    if(this.CheckHolesToMove() == HoleCondition.Movable)
		                    {
		                        this._partWindow_SnapAndPort._buttons[2].tooltipText = "Move";
		                        this._partWindow_SnapAndPort._buttons[2].IsEnabled = true;
		                    }
		                    else
		                    {
		                        this._partWindow_SnapAndPort._buttons[2].IsEnabled = false;
		                    }
		                    this._selState = SelectionType.MultiHole;
		                    this.GetTransform(null);
		                    this._BottomAssembly.Open(this._selState);
		                }
		            }
		        }
		        else if(this._selectedPort != null)
		        {
		            // The port's owner is read as a Part for the panel image and name, and button
		            // 2 is disabled.
		            if(this._partWindow_SnapAndPort != null)
		            {
		                Part p = this._selectedPort.owner.GetComponent<Part>();
		                this._BottomAssembly._image = p.image;
		                this._BottomAssembly._name = p.name;
		                this._partWindow_SnapAndPort._buttons[2].IsEnabled = false;
		                this._selState = SelectionType.SinglePort;
		                this.GetTransform(null);
		                this._BottomAssembly.Open(this._selState);
		            }
		        }
		        else
		        {
		            // With nothing selected, the panel opens with no image or name in the None
		            // state.
		            this._BottomAssembly._image = this.defaultImage;
		            this._BottomAssembly._name = string.Empty;
		            this._BottomAssembly.Open(SelectionType.None);
		        }
				this._isSelectChange = false;
			}
	        else if(this.currentMode == Mode.History)
	        {
	            if(this._selectedPart != null)
	            {
	                this._BottomHistory._image = this._selectedPart.image;
	                this._BottomHistory._name = this._selectedPart.name;
	            }
	            else if(this._selectedFixer != null)
	            {
	                this._BottomHistory._image = this._selectedFixer.image;
	                this._BottomHistory._name = this._selectedFixer.name;
	            }
	            else if(this._selectedCable != null)
	            {
	                this._BottomHistory._image = this._selectedCable.image;
	                this._BottomHistory._name = this._selectedCable.name;
	            }
	            else if(this._selectedGroup != null)
	            {
	                this._BottomHistory._image = this.groupIcon;
	                this._BottomHistory._name = "Group";
	            }
	            if(this._selectedEvent != null)
	            {
	                // Shows the event's position counted from the end: eventCount 10 and Index 4
	                // display "# 6".
	                this._BottomHistory._index = "# " + (this.robot.aniSlideShow.eventCount - this._selectedEvent.Index);
	            }
	            else
	            {
	                this._BottomHistory._index = "# --";
	            }
	            // The History panel opens in the current EventSelection state, so it follows the
	            // event, edit or edited mode.
	            this._BottomHistory.Open(this.EventSelection);
	        }
	        else
	        {
	            // Outside Assembly and History, the play info window shows the first selected kind
	            // in part, fixer, cable, group order, and opens only when there is an image.
	            Texture2D image = null;
	            string name = string.Empty;
	            if(this._selectedPart != null)
	            {
	                image = this._selectedPart.image;
	                name = this._selectedPart.name;
	            }
	            else if(this._selectedFixer != null)
	            {
	                image = this._selectedFixer.image;
	                name = this._selectedFixer.name;
	            }
	            else if(this._selectedCable != null)
	            {
	                image = this._selectedCable.image;
	                name = this._selectedCable.name;
	            }
	            else if(this._selectedGroup != null)
	            {
	                image = (Texture2D)this.groupIcon;
	                name = this._selectedGroup.name;
	            }
	            if(image != null && this._playInfo != null)
	            {
	                if(!this._playInfo.IsOpened)
	                {
	                    this._playInfo.Open();
	                }
	                this._playInfo._partImage.mainTexture = image;
	                this._playInfo._partLabel.text = name;
	            }
	        }
	    }
	}

	protected override void OnMouseDown()
	{
		// Runs only while the left button is held.
		if(Input.GetMouseButton(0))
		{
			// Presses over menu or 2D areas suppress drag selection; presses over the input menu
			// also set _menuClick.
			if(this.MousePositionCheck ("Menu") || this.MousePositionCheck ("2D")) 
			{
				this._mouseDrag = false;
			}
			if(this.MousePositionCheck ("Input Menu"))
			{
				this._menuClick = true;
				this._mouseDrag = false;
			}
			if(this.gizmo.visible)
			{
				RaycastHit hitInfo;
				Ray ray = this._3Dcamera.ScreenPointToRay(Input.mousePosition);
				// The mask 1 << layer limits the ray to the Gizmo layer, so only gizmo handles can
				// be grabbed.
				if(Physics.Raycast (ray, out hitInfo, Mathf.Infinity, 1 << LayerMask.NameToLayer("Gizmo")))
				{
					this.gizmo.selectedGizmoAxis = hitInfo.collider.GetComponent<GizmoAxis>();
					this.gizmo.mouseDrag = true;

					if(this.currentMode == Mode.Assembly)
					{
						// Outside Pivot mode the selection's transforms are stored as the undo
						// starting point.
						if(this.gizmo.mode != GizmoController.Mode.Pivot)
						{
							this.SetState(UndoStatus.From);
						}
						else
						{
							// In Pivot mode the top snap parent under _BaseTransform is recorded
							// instead. When both a fixer and a snap are selected, the snap's
							// parent wins because it is assigned last.
							if(this._selectedFixer != null)
							{
								this._undoBaseObject = SnapObject.GetFinalParent(this._selectedFixer.GetComponent<SnapObject>(), this._BaseTransform).GetComponent<BaseObject>();
							}
							if(this._selectedSnap != null)
							{
								this._undoBaseObject = SnapObject.GetFinalParent(this._selectedSnap.GetComponent<SnapObject>(), this._BaseTransform).GetComponent<BaseObject>();
							}
							if(this._undoBaseObject != null)
							{
								this.SetState(UndoStatus.From, this._undoBaseObject);
							}
						}
						this._drawDragArea = false;

						// With magnetic snap on, snap triggers are armed on each selected object's
						// own SnapObject, or on its parent's when the object has none.
						if(this._magneticSnap)
						{
							foreach(BaseObject bo in this._selectedObjects)
							{
								SnapObject sn = bo.GetComponent<SnapObject>();
								if(sn == null)
								{
									sn = bo.transform.parent.GetComponent<SnapObject>();
									if(sn != null)
									{
										sn.SetSnapTrigger(true, this._BaseTransform);
									}
								}
								else
								{
									sn.SetSnapTrigger(true, this._BaseTransform);
								}
							}
						}
					}
					else if(this.currentMode == Mode.Preview)
					{
						// Preview mode records the starting state of every object the gizmo can
						// move.
						this.SetState(UndoStatus.From, (BaseObject[])this.gizmo.MovableObject.ToArray(typeof(BaseObject)));
					}
				}
				else
				{
					// A press that misses the gizmo clears the grabbed axis.
					this.gizmo.selectedGizmoAxis = null;
				}
			}
		}
	}
}
