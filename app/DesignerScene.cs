/*
 * Builds the designer screen in code: the robot, the 3D and UI cameras, the gizmos, and the
 * GUIMain2013 object with every window, list and control it references. It first fills the part,
 * connector and example catalogues under an active object of their own and runs one player-loop
 * frame for them. Only then does it build the screen under an inactive root. Each component's
 * fields are therefore wired before any of their Awake or OnEnable runs. A shared SceneKit carries
 * the shortcut hints, the receiving object and the UI camera into the helper calls that make the
 * windows and buttons. The root is switched on only after the last reference is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The designer screen, built in code as the scene held it: the robot, cameras, gizmos and the
/// GUIMain2013 object with every window, list and control it references. Build bakes the part and
/// example catalogues (one frame), then switches the screen on; the caller runs the frames.
/// </summary>
public static class DesignerScene
{
	/// <summary>
	/// The option list shared by the Assembly and History view popups, both of which send SetView
	/// to the screen object.
	/// </summary>
	static readonly string[] Views = { "Free", "Top", "Bottom", "Front", "Back", "Left", "Right" };

	/// <summary>
	/// Returns the active "Designer" root after the catalogue frame has run. The order is fixed:
	/// catalogues and their frame come first, then the inactive hierarchy, then CloseWindows, the
	/// gallery fix-up and activation.
	/// </summary>
	public static GameObject Build()
	{
		// The kit's hints, receiver and uiCamera are assigned here and below, before the first
		// window, command or call that is built through it.
		SceneKit kit = new SceneKit();
		// The keys GUIMain2013.OnKey gives the same commands.
		kit.hints = new Dictionary<MethodName, string> {
			{ MethodName.NewFile, "Ctrl+N" }, { MethodName.OpenFile, "Ctrl+O" }, { MethodName.SaveFile, "Ctrl+S" },
			{ MethodName.SaveAsFile, "Ctrl+Shift+S" }, { MethodName.Undo, "Ctrl+Z" }, { MethodName.Redo, "Ctrl+Y" },
			{ MethodName.AddPart, "P" }, { MethodName.ChangePart, "C" }, { MethodName.Delete, "Del" },
			{ MethodName.Attach, "T" }, { MethodName.Move, "M" }, { MethodName.LookAtThis, "F" },
			{ MethodName.LookAtOrigin, "F" }, { MethodName.Grouping, "G" }, { MethodName.Ungrouping, "U" },
			{ MethodName.Hide, "H" }, { MethodName.GroupEdit, "E" }, { MethodName.AddEvent, "A" },
			{ MethodName.AddMoveEvent, "M" }, { MethodName.AddHideEvent, "H" }, { MethodName.SaveEvent, "V" },
			{ MethodName.SaveView, "V" }, { MethodName.EditEvent, "E" }, { MethodName.DeleteEvent, "Del" },
			{ MethodName.ViewAlignPrev, "," }, { MethodName.ViewAlignNext, "." }, { MethodName.PlaySlide, "Space" },
			{ MethodName.PrevSlide, "Left" }, { MethodName.NextSlide, "Right" } };

		// Catalogues the editor baked into the scene: filled once, before any window reads them.
		GameObject catalogues = new GameObject("Catalogues");
		// The part array gets one fresh PartData per category the catalogue already names, so no
		// slot is null.
		PartDataHelper parts = SceneKit.Add<PartDataHelper>(catalogues, "Part Catalogue");
		// NewPartData returns an empty array when the catalogue has no categories.
		parts.partData = NewPartData(parts.m_category.Length);
		parts.refreshAssets = true;
		// This catalogue reads from the "XML" path and has exactly two categories. Its two
		// PartData slots match them one to one.
		PartDataHelper connectors = SceneKit.Add<PartDataHelper>(catalogues, "Connector Catalogue");
		connectors.path = "XML";
		connectors.m_category = new string[] { "Fixer", "Cable" };
		connectors.partData = NewPartData(2);
		connectors.refreshAssets = true;
		// The example catalogue gets one DGNData per entry of its Category list, each a new
		// object.
		DGNCategoryDataHelper examples = SceneKit.Add<DGNCategoryDataHelper>(catalogues, "Example Catalogue");
		examples.dgnData = new DGNData[examples.Category.Length];
		for (int i = 0; i < examples.dgnData.Length; i++)
		{
			examples.dgnData[i] = new DGNData();
		}
		examples.refreshAssets = true;
		// Runs one frame while "Catalogues" is active and the designer root does not yet exist.
		// The catalogues flagged with refreshAssets do their work before any window that uses them
		// is created.
		PlayerLoop.Frame();

		// Built inactive, so no component under the root wakes up while its fields are still being
		// assigned.
		GameObject root = new GameObject("Designer");
		root.SetActive(false);
		// Row templates live here. Kept inactive, the templates neither show nor run; lists take
		// them as their row prefabs.
		GameObject templates = SceneKit.Node(root, "Templates");
		templates.SetActive(false);

		SceneKit.Add<Localization>(root, "Localization");
		SceneKit.Add<ColorLibrary>(root, "Color Library");
		SceneKit.Add<UpdateCheck>(root, "Update Check");

		// The screen object is the kit's receiver, and it is the target of most SendMessage-style
		// inputs, popups and checkboxes below.
		GameObject mainGo = SceneKit.Node(root, "GUIMain");
		kit.receiver = mainGo;
		GUIMain2013 main = mainGo.AddComponent<GUIMain2013>();

		// 3D side.
		Robot robot = SceneKit.Node(root, "Robot").AddComponent<AniSlideShow>().gameObject.AddComponent<Robot>();

		// Tagged MainCamera, so Camera.main finds this 3D camera and not the UI camera.
		GameObject camera3DGo = SceneKit.Node(root, "Main Camera");
		camera3DGo.tag = "MainCamera";
		// Raised above the grid: a placed part follows the pointer on the ground plane, which a level
		// camera sees edge-on.
		camera3DGo.transform.position = new Vector3(0f, 100f, -175f);
		Camera camera3D = camera3DGo.AddComponent<Camera>();
		camera3D.nearClipPlane = 1f;
		camera3D.farClipPlane = 5000f;
		// The grid is drawn around the robot object.
		ViewGrid grid = camera3DGo.AddComponent<ViewGrid>();
		grid.targetOfGrid = robot.gameObject;
		camera3DGo.AddComponent<OrbitControl>();
		AudioSource audio = camera3DGo.AddComponent<AudioSource>();
		camera3DGo.AddComponent<AniEffect>();
		// The static UIAudioManager plays its UI sounds through this camera's AudioSource.
		UIAudioManager.audioSource = audio;

		// On the UI layer, orthographic with size 1, clipping from -10 to 10.
		GameObject cameraUIGo = SceneKit.Node(root, "UI Camera");
		cameraUIGo.layer = LayerMask.NameToLayer("UI");
		cameraUIGo.transform.position = new Vector3(0f, 0f, -1f);
		Camera cameraUI = cameraUIGo.AddComponent<Camera>();
		cameraUI.orthographic = true;
		cameraUI.orthographicSize = 1f;
		cameraUI.nearClipPlane = -10f;
		cameraUI.farClipPlane = 10f;
		// Depth 1 draws after the 3D camera, whose depth is left unchanged. Clearing only depth
		// keeps the 3D image underneath the UI.
		cameraUI.depth = 1f;
		cameraUI.clearFlags = CameraClearFlags.Depth;
		UICamera uiEvents = cameraUIGo.AddComponent<UICamera>();
		kit.uiCamera = cameraUI;

		// Root3D holds both cameras, and billboard windows are parented under its "Billboard
		// Windows" node.
		Root3D root3D = SceneKit.Add<Root3D>(root, "Root3D");
		root3D.camera3D = camera3D;
		root3D.cameraUI = cameraUI;
		root3D.bilboardWindowRoot = SceneKit.Node(root3D.gameObject, "Billboard Windows");
		SceneKit.Add<Window>(root3D.bilboardWindowRoot, "Billboard Window");

		GizmoController gizmo = BuildGizmo(root);
		// The view gizmo uses the 3D camera and four mesh shapes: an origin and one shape per
		// axis.
		ViewGizmo viewGizmo = SceneKit.Add<ViewGizmo>(root, "View Gizmo");
		viewGizmo.gizmoCamera = camera3D;
		viewGizmo.origin = Shape(viewGizmo.gameObject, "Origin");
		viewGizmo.xAxis = Shape(viewGizmo.gameObject, "X");
		viewGizmo.yAxis = Shape(viewGizmo.gameObject, "Y");
		viewGizmo.zAxis = Shape(viewGizmo.gameObject, "Z");
		viewGizmo.screenPos = new Vector2(0.1f, 0.9f);

		// UI side.
		GameObject uiRoot = SceneKit.Node(root, "UI Root");
		// UI colliders are on the Menu layer: a press over them is not a press in the 3D view.
		uiRoot.layer = LayerMask.NameToLayer("Menu");
		uiRoot.AddComponent<UIRoot>();
		// The resolution handler takes the UIRoot added just above and the UICamera event
		// component of the UI camera; its FPS view is off.
		ScreenResolution resolution = uiRoot.AddComponent<ScreenResolution>();
		resolution.rootUI = uiRoot.GetComponent<UIRoot>();
		resolution.cameraUI = uiEvents;
		resolution.fpsView = false;

		ViewPortRoot viewPorts = SceneKit.Add<ViewPortRoot>(uiRoot, "ViewPortRoot");
		// The 3D viewport window: its background is scaled to 1024 by 768, and it drives only the
		// 3D camera.
		Window viewPortWindow = kit.Window<Window>(viewPorts.gameObject, "ViewPort", false, false);
		UI3DViewPort viewPort = viewPortWindow.gameObject.AddComponent<UI3DViewPort>();
		viewPort.background = viewPortWindow.background;
		viewPort.background.transform.localScale = new Vector3(1024f, 768f, 1f);
		viewPort.cameras = new Camera[] { camera3D };

		GameObject windowRoot = SceneKit.Add<WindowRoot>(uiRoot, "WindowRoot").gameObject;
		GameObject menuBar = SceneKit.Node(uiRoot, "Menu Bar");
		// The menu bar sits 350 units above the UI root's centre.
		menuBar.transform.localPosition = new Vector3(0f, 350f, 0f);

		// Common dialogs of GUIMainBase.
		main.dimWindow = kit.Window<Window>(windowRoot, "Dim", false, false);
		// The progress window shows an empty content label and a 40 by 40 spinner.
		UIProgressWindow progress = kit.Window<UIProgressWindow>(windowRoot, "Progress", false, false);
		progress.contentLabel = SceneKit.Label(progress.gameObject, "Content", string.Empty);
		progress.spinner = SceneKit.Sprite(progress.gameObject, "Spinner", 40f, 40f).gameObject;
		main.progressWindow = progress;
		UIConfirmWindow confirm = kit.Window<UIConfirmWindow>(windowRoot, "Confirm", true, true);
		confirm.textViewer = kit.Viewer(confirm.gameObject, "Message");
		main.confirmWindow = confirm;
		UIPromptWindow prompt = kit.Window<UIPromptWindow>(windowRoot, "Prompt", true, true);
		prompt.textViewer = kit.Viewer(prompt.gameObject, "Message");
		prompt.textEditor = SceneKit.Add<UITextEditor>(prompt.gameObject, "Editor");
		prompt.textEditor.background = SceneKit.Sprite(prompt.textEditor.gameObject, "Background", 300f, 40f);
		prompt.textEditor.uiCamera = cameraUI;
		main.promptWindow = prompt;
		// The message window is a UIConfirmWindow like Confirm, but built with the last flag
		// false.
		UIConfirmWindow message = kit.Window<UIConfirmWindow>(windowRoot, "Message", true, false);
		message.textViewer = kit.Viewer(message.gameObject, "Message");
		main.messageWindow = message;

		UILogger3 logger = SceneKit.Add<UILogger3>(menuBar, "Logger");
		// Each log row is built from three labels.
		logger.list = SceneKit.List(logger.gameObject, "Log List",
			SceneKit.Row<UIListItem3>(templates, "Log Row", typeof(UILabel), typeof(UILabel), typeof(UILabel)).gameObject);
		main.logger = logger;
		main.applicationName = "Designer";

		// Browsers.
		PartSelectWindow partBrowser = kit.Window<PartSelectWindow>(windowRoot, "Part Browser", true, true);
		// The part browser gets the category and series lists. The connector browser below gets
		// only a series list and an extra "Attach fully" toggle.
		FillSelectWindow(kit, partBrowser, templates, true);
		partBrowser._dataSet = parts;
		main._partBrowser = partBrowser;

		ConnectorSelectWindow connectorBrowser = kit.Window<ConnectorSelectWindow>(windowRoot, "Connector Browser", true, true);
		FillSelectWindow(kit, connectorBrowser, templates, false);
		connectorBrowser._dataSet = connectors;
		connectorBrowser.fullyToggle = SceneKit.Button<UIToggleButton>(connectorBrowser.gameObject, "Attach Fully", "Attach fully");
		connectorBrowser.fullyToggle.autoChangeState = true;
		main._connectorBrowser = connectorBrowser;

		// The OK button sends the Gallery command. Category rows carry a label; robot rows carry a
		// texture and a label.
		GalleryWindow gallery = kit.Window<GalleryWindow>(windowRoot, "Gallery", false, true);
		gallery.okButton = kit.Command(gallery.gameObject, MethodName.Gallery);
		gallery._categoryList = SceneKit.List(gallery.gameObject, "Gallery Categories",
			SceneKit.Row<UIListItem3>(templates, "Gallery Category", typeof(UILabel)).gameObject);
		gallery._robotList = SceneKit.List(gallery.gameObject, "Gallery Robots",
			SceneKit.Row<UIListItem3>(templates, "Gallery Robot", typeof(UITexture), typeof(UILabel)).gameObject);
		gallery._image = SceneKit.Picture(gallery.gameObject, "Preview", null);
		gallery._label = SceneKit.Label(gallery.gameObject, "Name", string.Empty);
		// UIChangableLocalize lets this name label switch its text with the language.
		gallery._label.gameObject.AddComponent<UIChangableLocalize>();
		gallery._examCount = SceneKit.Label(gallery.gameObject, "Count", "0");
		main._galleryWindow = gallery;

		// Robot information.
		Window infoWindow = kit.Window<Window>(windowRoot, "Robot Info", true, true);
		RobotInfo info = infoWindow.gameObject.AddComponent<RobotInfo>();
		info._image = SceneKit.Picture(infoWindow.gameObject, "Thumbnail", null);
		// The three editors form a chain for moving focus: name to author to description forward,
		// and the reverse way back.
		info._nameEditor = kit.Editor2(infoWindow.gameObject, "Name Editor");
		info._authorEditor = kit.Editor2(infoWindow.gameObject, "Author Editor");
		info._descEditor = kit.Editor2(infoWindow.gameObject, "Description Editor");
		// A description runs longer than the editors' default 20 characters.
		info._descEditor.maxLength = 500;
		info._nameEditor.next = info._authorEditor;
		info._authorEditor.next = info._descEditor;
		info._authorEditor.prev = info._nameEditor;
		info._descEditor.prev = info._authorEditor;
		info._InputLabel = SceneKit.Label(infoWindow.gameObject, "Input Message", string.Empty);
		info._InputLabel.gameObject.AddComponent<UIChangableLocalize>();
		// A null argument means the Capture call sends no value.
		kit.Call(infoWindow.gameObject, "Button Capture", "Capture", null);
		main._robotInfoWindow = infoWindow;

		// Parts list, settings, release notes, help and tutorial.
		Window partListWindow = kit.Window<Window>(windowRoot, "Parts List", false, true);
		// Category rows carry two labels; part rows carry a picture and two labels. The list
		// counts the parts of the robot built above.
		PartList partList = partListWindow.gameObject.AddComponent<PartList>();
		partList._categoryList = SceneKit.List(partListWindow.gameObject, "Parts List Categories",
			SceneKit.Row<UIListItem3>(templates, "Parts List Category", typeof(UILabel), typeof(UILabel)).gameObject);
		partList._partsList = SceneKit.List(partListWindow.gameObject, "Parts List Parts",
			SceneKit.Row<UIListItem3>(templates, "Parts List Part", typeof(UITexture), typeof(UILabel), typeof(UILabel)).gameObject);
		partList._image = SceneKit.Picture(partListWindow.gameObject, "Preview", null);
		partList._label = SceneKit.Label(partListWindow.gameObject, "Name", string.Empty);
		partList._totalLabel = SceneKit.Label(partListWindow.gameObject, "Total", "0");
		partList.robot = robot;

		UISettingWindow settings = kit.Window<UISettingWindow>(windowRoot, "Settings", true, false);
		settings.hotkeys = SceneKit.Button<UIToggleButton>(settings.gameObject, "Toggle Hotkeys", "Shortcut hints");
		settings.hotkeys.autoChangeState = true;
		settings.update = SceneKit.Button<UIToggleButton>(settings.gameObject, "Toggle Update", "Check for updates");
		settings.update.autoChangeState = true;
		// Both popups are built without a receiver or function, so their selection is read by the
		// settings window itself.
		settings.gridInterval = SceneKit.Popup(settings.gameObject, "Grid Interval Popup", null, null);
		settings.gridColor = SceneKit.Popup(settings.gameObject, "Grid Color Popup", null, null);

		ReleaseWindow release = kit.Window<ReleaseWindow>(windowRoot, "Release Notes", true, false);
		// The notes come from the Resources text asset "Text/ReleaseNote". If it is absent,
		// Resources.Load returns null and the asset stays null.
		release.asset = (TextAsset)Resources.Load("Text/ReleaseNote", typeof(TextAsset));
		release.viewer = kit.Viewer(release.gameObject, "Notes");

		HelpWindow assemblyHelp = BuildHelp(kit, windowRoot, "Assembly Help");
		HelpWindow historyHelp = BuildHelp(kit, windowRoot, "History Help");
		// Index 0 is the Assembly help and index 1 the History help. The help checkboxes below are
		// attached in that same pairing.
		main._helpWindow = new Window[] { assemblyHelp, historyHelp };

		Window tutorialWindow = SceneKit.Add<Window>(windowRoot, "Tutorial Window");
		tutorialWindow.background = SceneKit.Sprite(tutorialWindow.gameObject, "Background", 600f, 400f);
		UITutorial tutorial = SceneKit.Add<UITutorial>(windowRoot, "Tutorial");
		tutorial.window = tutorialWindow;
		// Pages not on show are parked under this Stand By node.
		tutorial.standBy = SceneKit.Node(tutorial.gameObject, "Stand By").transform;
		// Each child of the window but its background is a page; each page closes the window.
		foreach (string page in new string[] { "Assembly", "History" })
		{
			// Each page is a picture loaded from "Texture/Tutorial/" plus the page name, for
			// example "Texture/Tutorial/Assembly".
			UITexture picture = SceneKit.Picture(tutorialWindow.gameObject, page, "Texture/Tutorial/" + page);
			SceneKit.Button<UICommonButton>(picture.gameObject, "Tutorial Close", "Close").onClick += tutorialWindow.Close;
			// The foreach variable is a fresh variable on each pass, so each menu button opens its
			// own page and not the last one.
			SceneKit.Button<UICommonButton>(menuBar, "Button Tutorial " + page, page + " tutorial").onClick += () => tutorial.OpenByName(page);
		}

		// Editing windows of the Assembly mode.
		Window groupEdit = kit.Window<Window>(windowRoot, "Group Edit", false, false);
		kit.Call(groupEdit.gameObject, "Button Group Edit Done", "GroupEditDone", null);
		main._groupEditWindow = groupEdit;
		Window rotation = kit.Window<Window>(windowRoot, "Rotation", false, false);
		for (int i = 1; i <= 4; i++)
		{
			// Four buttons send RotateObjectByButton with 1, 2, 3 and 4 as the argument.
			kit.Call(rotation.gameObject, "Button Rotate " + i, "RotateObjectByButton", i);
		}
		main._rotationWindow = rotation;
		Window hinge = kit.Window<Window>(windowRoot, "Hinge", false, false);
		main._hingeAngle = SceneKit.Add<UIAngleSlider>(hinge.gameObject, "Hinge Angle");
		// The collider gives the angle slider a 200 by 200 area that takes presses.
		main._hingeAngle.gameObject.AddComponent<BoxCollider>().size = new Vector3(200f, 200f, 1f);
		main._hingeAngle.label = SceneKit.Label(main._hingeAngle.gameObject, "Label", "0");
		main._hingeAngle.thumb = SceneKit.Sprite(main._hingeAngle.gameObject, "Thumb", 20f, 20f).transform;
		main._hingeWindow = hinge;
		SelectionWindow holes = kit.Window<SelectionWindow>(windowRoot, "Holes", false, false);
		// The hole/port window offers look-at, attach and move, the commands that apply to a hole
		// or port selection.
		holes._buttons = new UICommonButton[] {
			kit.Command(holes.gameObject, MethodName.LookAtThis),
			kit.Command(holes.gameObject, MethodName.Attach),
			kit.Command(holes.gameObject, MethodName.Move) };
		main._partWindow_SnapAndPort = holes;
		SelectionWindow playInfo = kit.Window<SelectionWindow>(windowRoot, "Play Info", false, false);
		playInfo._partImage = SceneKit.Picture(playInfo.gameObject, "Image", null);
		playInfo._partLabel = SceneKit.Label(playInfo.gameObject, "Name", string.Empty);
		main._playInfo = playInfo;

		// Mode panels, one per tab of the menu.
		Window mainPanel = kit.Window<Window>(windowRoot, "Main Panel", false, false);
		// Default tab -1, unlike the 0 of the other tab groups, so no gallery tab is chosen at
		// start. The gallery opens only when its tab is pressed.
		main._mainTab = Tabs(mainPanel.gameObject, "Main Tabs", -1, new string[] { "Tab Gallery" }, new Window[] { gallery });

		Window previewPanel = kit.Window<Window>(windowRoot, "Preview Panel", false, false);
		Window infoView = kit.Window<Window>(previewPanel.gameObject, "Info View", false, false);
		main._InfoPreviewImage = SceneKit.Picture(infoView.gameObject, "Preview Image", null);
		// The Preview panel's only tab opens the Info View that holds the preview image.
		main._infoTab = Tabs(previewPanel.gameObject, "Info Tabs", 0, new string[] { "Tab Info" }, new Window[] { infoView });

		Window assemblyPanel = kit.Window<Window>(windowRoot, "Assembly Panel", false, false);
		GameObject assembly = assemblyPanel.gameObject;
		foreach (MethodName m in new MethodName[] {
			MethodName.AddPart, MethodName.CenterToOrigin, MethodName.LookAtOrigin,
			MethodName.TransformToWorld, MethodName.TransformToLocal })
		{
			// These panel-level commands stay on the Assembly panel whatever is selected. The
			// selection commands live in the side windows below.
			kit.Command(assembly, m);
		}
		// Commands on the selection, in the windows the bottom panel opens for it (the keys' rules).
		Window objects = Commands(kit, windowRoot, "Object Commands", MethodName.Delete, MethodName.LookAtThis);
		Window single = Commands(kit, windowRoot, "Single Commands", MethodName.ChangePart);
		Window hide = Commands(kit, windowRoot, "Hide Commands", MethodName.Hide);
		Window grouping = Commands(kit, windowRoot, "Grouping Commands", MethodName.Grouping);
		Window group = Commands(kit, windowRoot, "Group Commands", MethodName.Ungrouping, MethodName.GroupEdit);
		main._undoButton = kit.Command(assembly, MethodName.Undo);
		main._redoButton = kit.Command(assembly, MethodName.Redo);
		main._ObjectList = SceneKit.List(assembly, "Object List",
			SceneKit.Row<UIListItem3>(templates, "Object Row", typeof(UITexture), typeof(UILabel)).gameObject);
		// The object list allows more than one row to be picked at once.
		main._ObjectList.useMultiPicker = true;
		// One onPick per pick, read over all PickedItems (GUIMain2013.cs:544): a reset of the
		// picks must not select each removed row again.
		main._ObjectList.useLastPickEvent = true;
		// All six fields send SetTransform to the screen object. Index 0, 1 and 2 are X, Y and Z
		// for both position and rotation.
		main._position = new UINumericInput2[] {
			SceneKit.Input<UINumericInput2>(assembly, "Input PosX", mainGo, "SetTransform"),
			SceneKit.Input<UINumericInput2>(assembly, "Input PosY", mainGo, "SetTransform"),
			SceneKit.Input<UINumericInput2>(assembly, "Input PosZ", mainGo, "SetTransform") };
		main._rotation = new UINumericInput2[] {
			SceneKit.Input<UINumericInput2>(assembly, "Input RotX", mainGo, "SetTransform"),
			SceneKit.Input<UINumericInput2>(assembly, "Input RotY", mainGo, "SetTransform"),
			SceneKit.Input<UINumericInput2>(assembly, "Input RotZ", mainGo, "SetTransform") };
		// Each field's increase/decrease control: pressed, it takes the arrow keys, which step the field.
		foreach (UINumericInput2[] fields in new UINumericInput2[][] { main._position, main._rotation })
		{
			foreach (UINumericInput2 field in fields)
			{
				// The stepper's name comes from its field's: "Input PosX" becomes "Step PosX".
				GameObject stepper = SceneKit.Node(assembly, field.name.Replace("Input", "Step"));
				// A 20 by 30 collider gives the stepper an area that can be pressed.
				stepper.AddComponent<BoxCollider>().size = new Vector3(20f, 30f, 1f);
				stepper.AddComponent<RNguiIncreaseDecrease>().input = field;
			}
		}
		// Same Views list and SetView target as the History popup, so both panels offer the same
		// seven views.
		main._viewPopupAssembly = SceneKit.Popup(assembly, "View Popup", mainGo, "SetView", Views);
		// Camera pan buttons: held down, they pan (GUIMain2013.CameraMove Up, Down, Left, Right).
		string[] moves = { "Up", "Down", "Left", "Right" };
		for (int i = 0; i < moves.Length; i++)
		{
			// The for-loop variable is shared by every pass. Without this copy, all four buttons
			// would send 4. With it, Up sends 0, Down 1, Left 2 and Right 3.
			int code = i;
			UICommonButton pan = SceneKit.Button<UICommonButton>(assembly, "Button Camera " + moves[i], moves[i]);
			// Press and release are sent separately, so the pan keeps going while the button is
			// held.
			pan.onPressDown += () => mainGo.SendMessage("MoveCameraPressed", code);
			pan.onPressUp += () => mainGo.SendMessage("MoveCameraReleased", code);
		}
		// The magnet checkbox starts checked and the help checkbox unchecked.
		SceneKit.Checkbox(assembly, "Check Magnetic", mainGo, "CheckMagnetic", true);
		UICheckbox assemblyHelpCheck = SceneKit.Checkbox(assembly, "Check Help", mainGo, "CheckHelp", false);
		// The Assembly help window takes this checkbox as its own.
		assemblyHelp._check = assemblyHelpCheck;
		BottomUI bottomAssembly = SceneKit.Add<BottomUI>(assembly, "Bottom Assembly");
		bottomAssembly._infoLabel = SceneKit.Label(bottomAssembly.gameObject, "Name", string.Empty);
		bottomAssembly._infoImage = SceneKit.Picture(bottomAssembly.gameObject, "Image", null);
		// With no selection, all six selection windows close. Each other type opens only its
		// listed windows: a single part gets objects, single and hide, and a multi-part selection
		// gets grouping in place of single.
		bottomAssembly._set = new List<WindowSet> {
			Set(SelectionType.None, new Window[0], new Window[] { holes, objects, single, hide, grouping, group }),
			Set(SelectionType.SinglePart, new Window[] { objects, single, hide }, new Window[0]),
			Set(SelectionType.MultiPart, new Window[] { objects, hide, grouping }, new Window[0]),
			Set(SelectionType.Group, new Window[] { objects, hide, group }, new Window[0]),
			Set(SelectionType.SingleFixer, new Window[] { objects, single }, new Window[0]),
			Set(SelectionType.MultiFixer, new Window[] { objects }, new Window[0]),
			Set(SelectionType.SingleCable, new Window[] { objects, single }, new Window[0]),
			Set(SelectionType.MultiCable, new Window[] { objects }, new Window[0]),
			Set(SelectionType.SingleHole, new Window[] { holes }, new Window[0]),
			Set(SelectionType.MultiHole, new Window[] { holes }, new Window[0]),
			Set(SelectionType.SinglePort, new Window[] { holes }, new Window[0]) };
		main._BottomAssembly = bottomAssembly;

		// History-panel commands that apply to the whole history, not to one step.
		Window historyPanel = kit.Window<Window>(windowRoot, "History Panel", false, false);
		GameObject history = historyPanel.gameObject;
		kit.Command(history, MethodName.DeleteAllEvent);
		kit.Command(history, MethodName.MakeHistory);
		// Step commands, in the windows the bottom panel opens for the step selection.
		Window step = Commands(kit, windowRoot, "Step Commands", MethodName.EditEvent, MethodName.AddEvent,
			MethodName.SaveView, MethodName.DeleteEvent, MethodName.ViewAlignPrev, MethodName.ViewAlignNext);
		Window objectSteps = Commands(kit, windowRoot, "Object Step Commands", MethodName.AddMoveEvent,
			MethodName.AddHideEvent, MethodName.InsertMoveEvent, MethodName.InsertHideEvent);
		Window stepEdit = Commands(kit, windowRoot, "Step Edit Commands", MethodName.SaveEvent,
			MethodName.LoadEvent, MethodName.ResetEvent, MethodName.ExitEventEdit);
		main._EventList = SceneKit.List(history, "Event List",
			SceneKit.Row<UIListItem3>(templates, "Event Row", typeof(UITexture), typeof(UILabel), typeof(UILabel)).gameObject);
		main._viewPopupHistory = SceneKit.Popup(history, "History View Popup", mainGo, "SetView", Views);
		UICheckbox historyHelpCheck = SceneKit.Checkbox(history, "Check History Help", mainGo, "CheckHelp", false);
		historyHelp._check = historyHelpCheck;
		BottomUI bottomHistory = SceneKit.Add<BottomUI>(history, "Bottom History");
		bottomHistory._infoLabel = SceneKit.Label(bottomHistory.gameObject, "Name", string.Empty);
		bottomHistory._infoIndex = SceneKit.Label(bottomHistory.gameObject, "Index", "# --");
		bottomHistory._infoImage = SceneKit.Picture(bottomHistory.gameObject, "Image", null);
		// No selection closes all three windows. A selected event opens step and object-step
		// commands, an event to edit opens object-step commands, and an edited event opens the
		// step-edit commands.
		bottomHistory._set = new List<WindowSet> {
			Set(SelectionType.None, new Window[0], new Window[] { step, objectSteps, stepEdit }),
			Set(SelectionType.Event, new Window[] { step, objectSteps }, new Window[0]),
			Set(SelectionType.ToEditEvent, new Window[] { objectSteps }, new Window[0]),
			Set(SelectionType.EventEdited, new Window[] { stepEdit }, new Window[0]) };
		main._BottomHistory = bottomHistory;

		// Index 0 is the Assembly grid checkbox and index 1 the History one. Both send CheckGrid
		// and both start checked.
		main._grids = new UICheckbox[] {
			SceneKit.Checkbox(assembly, "Check Grid", mainGo, "CheckGrid", true),
			SceneKit.Checkbox(history, "Check History Grid", mainGo, "CheckGrid", true) };
		// The same pairing as the grids: Assembly at 0, History at 1, both calling ShowAll.
		main._ShowAll = new UICommonButton[] {
			kit.Call(assembly, "Button ShowAll", "ShowAll", null),
			kit.Call(history, "Button History ShowAll", "ShowAll", null) };

		Window playPanel = kit.Window<Window>(windowRoot, "Play Panel", false, false);
		GameObject play = playPanel.gameObject;
		kit.Command(play, MethodName.PrevSlide);
		kit.Command(play, MethodName.StopSlide);
		kit.Command(play, MethodName.NextSlide);
		kit.Command(play, MethodName.ExportPlay);
		// Only the play button is kept, because its look changes with the play state.
		main._playButton = kit.Command(play, MethodName.PlaySlide);
		// The play button holds two icon labels, play at index 0 and pause at index 1.
		main._playButton.labelColorControllers.Add(SceneKit.Label(main._playButton.gameObject, "Play Icon", ">").gameObject.AddComponent<ColorController>());
		main._playButton.labelColorControllers.Add(SceneKit.Label(main._playButton.gameObject, "Pause Icon", "||").gameObject.AddComponent<ColorController>());
		// The pause icon starts hidden, so the button first shows play.
		main._playButton.labelColorControllers[1].gameObject.SetActive(false);
		// The slider reports its changes to the screen object's OnSliderChange and takes presses
		// over a 300 by 20 area.
		main._playSlider = SceneKit.Add<UISlider>(play, "Play Slider");
		main._playSlider.gameObject.AddComponent<BoxCollider>().size = new Vector3(300f, 20f, 1f);
		main._playSlider.eventReceiver = mainGo;
		main._playSlider.functionName = "OnSliderChange";
		main._currentLabel = SceneKit.Label(play, "Current Step", "0");
		main._countLabel = SceneKit.Label(play, "Step Count", "0");
		// The speed choices are 0.5x, 1x, 2x and 4x, each sent to ChangePlaySpeed.
		main._playSpeedPopup = SceneKit.Popup(play, "Play Speed Popup", mainGo, "ChangePlaySpeed", "0.5x", "1x", "2x", "4x");
		// The show's own speed (AniSlideShow._playSpeed), held as the scene holds it: no change is sent.
		SceneKit.SerializedField(main._playSpeedPopup, "mSelectedItem", "1x");

		// Menu bar: the mode tabs and the commands that are always there.
		main._menuTab = Tabs(menuBar, "Menu Tabs", 0,
			new string[] { "Tab Main", "Tab Preview", "Tab Assembly", "Tab History", "Tab Play" },
			new Window[] { mainPanel, previewPanel, assemblyPanel, historyPanel, playPanel });
		// File, info, import/export, option, help, about and quit commands sit in the menu bar
		// whatever the mode.
		foreach (MethodName m in new MethodName[] {
			MethodName.NewFile, MethodName.OpenFile, MethodName.SaveFile, MethodName.SaveAsFile,
			MethodName.Info, MethodName.Import, MethodName.Export, MethodName.Option,
			MethodName.Help, MethodName.About, MethodName.Quit })
		{
			kit.Command(menuBar, m);
		}
		// Settings and Parts list open their windows directly, with no call to the screen object.
		// Their F9 and F10 hints match the shortcut units below.
		SceneKit.Hint(SceneKit.Button<UICommonButton>(menuBar, "Button Settings", "Settings"), "F9").onClick += settings.Open;
		SceneKit.Hint(SceneKit.Button<UICommonButton>(menuBar, "Button Parts List", "Parts list"), "F10").onClick += partListWindow.Open;
		SceneKit.Button<UICommonButton>(menuBar, "Button Release Notes", "Release notes").onClick += release.Open;
		// The F12 hint matches the ScreenShot shortcut unit sent to the screen object.
		SceneKit.Hint(kit.Call(menuBar, "Button Screenshot", "ScreenShot", null), "F12");
		kit.Call(menuBar, "Button Check Updates", "CheckForUpdates", null);
		kit.Call(menuBar, "Button Homepage", "OnClickOpenHomepage", null);
		kit.Call(menuBar, "Button Support", "OnClickOpenSupport", null);
		main._OpenedFileName = SceneKit.Label(menuBar, "File Name", string.Empty);
		// The robot name gets a plain UILabel plus LocalizedLabel, on one node of the menu bar.
		main._robotName = SceneKit.Node(menuBar, "Robot Name").AddComponent<UILabel>().gameObject.AddComponent<LocalizedLabel>();

		// Keyboard units read by GUIMainBase.OnKey (children of the screen object).
		Shortcut shortcut = SceneKit.Add<Shortcut>(mainGo, "Window Shortcuts");
		shortcut.shortcutName = "Windows";
		// Each unit fires once on key-down with no modifier. F9 and F10 call Open on their
		// windows, and F12 calls ScreenShot on the screen object.
		shortcut.units = new Shortcut.Unit[] {
			Unit(KeyCode.F9, "Open", settings.gameObject),
			Unit(KeyCode.F10, "Open", partListWindow.gameObject),
			Unit(KeyCode.F12, "ScreenShot", mainGo) };

		// The rest of the screen object's references.
		main._3Dcamera = camera3D;
		main._2Dcamera = cameraUI;
		main.robot = robot;
		main.gizmo = gizmo;
		main.viewGizmo = viewGizmo;
		// The frame texture is loaded from Resources and also serves as the group icon.
		main.defaultImage = (Texture)Resources.Load("Texture/FRAME_1x3", typeof(Texture2D));
		main.groupIcon = main.defaultImage;
		// An empty array, so no objects are listed to disable.
		main._Disable = new GameObject[0];
		// _toCheckOpen is not reachable from here, so it is set by field name. It lists the
		// browsers and windows, including the message window, that the screen object checks for
		// being open.
		SceneKit.SerializedField(main, "_toCheckOpen", new Window[] {
			partBrowser, connectorBrowser, infoWindow, partListWindow, settings, release, message });

		// Mode panels on the right, selection windows on the left; the middle is the 3D view.
		foreach (Window panel in new Window[] { mainPanel, previewPanel, assemblyPanel, historyPanel, playPanel })
		{
			// Mode panels sit 400 units right of centre.
			panel.transform.localPosition = new Vector3(400f, 0f, 0f);
		}
		foreach (Window side in new Window[] { groupEdit, rotation, hinge, holes, playInfo, objects, single, hide, grouping, group, step, objectSteps, stepEdit })
		{
			// Selection and editing windows sit 400 units left of centre, leaving the middle to
			// the 3D view.
			side.transform.localPosition = new Vector3(-400f, 0f, 0f);
		}

		// Called after every window exists, so none is left out.
		kit.CloseWindows();
		// The gallery is saved switched off with its contents on; its tab switches it on at the
		// first open, so its lists and labels are awake when GalleryWindow.Start fills them.
		for (int i = 0; i < gallery.transform.childCount; i++)
		{
			// Set after CloseWindows so the gallery's own children are active while the gallery
			// object itself stays off.
			gallery.transform.GetChild(i).gameObject.SetActive(true);
		}
		gallery.gameObject.SetActive(false);
		// Switching the root on is the first time the components built above get their Awake and
		// OnEnable calls.
		root.SetActive(true);
		return root;
	}

	/// <summary>
	/// A count of zero gives an empty array; otherwise every slot holds a new PartData.
	/// </summary>
	static PartData[] NewPartData(int count)
	{
		PartData[] data = new PartData[count];
		for (int i = 0; i < count; i++)
		{
			data[i] = new PartData();
		}
		return data;
	}

	/// <summary>
	/// A child with a mesh filter and renderer but no mesh assigned here. It is used for the
	/// view-gizmo axes and the gizmo handles.
	/// </summary>
	static GameObject Shape(GameObject parent, string name)
	{
		GameObject go = SceneKit.Node(parent, name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// The move/rotate gizmo: nine handles on the Gizmo layer under the pivot.
	/// </summary>
	static GizmoController BuildGizmo(GameObject parent)
	{
		// The gizmo object is put on the Gizmo layer. The pivot is both its pivot and its pivot
		// object.
		GizmoController gizmo = SceneKit.Add<GizmoController>(parent, "Gizmo");
		gizmo.gameObject.layer = LayerMask.NameToLayer("Gizmo");
		gizmo.pivot = SceneKit.Node(gizmo.gameObject, "Pivot");
		gizmo.pivotObject = gizmo.pivot;
		// Two materials shared by all nine handles: plain Diffuse, and a yellow copy used for
		// highlighting.
		Material normal = new Material(Shader.Find("Diffuse"));
		Material hilight = new Material(Shader.Find("Diffuse"));
		hilight.color = Color.yellow;
		// Each axis handle's box is offset by half its length of 30, so it spans 0 to 30 along its
		// axis from the pivot. Its cross-section is 2 by 2.
		gizmo.x_Translate = Handle(gizmo.pivot, "X Translate", new Vector3(15f, 0f, 0f), new Vector3(30f, 2f, 2f), normal, hilight);
		gizmo.y_Translate = Handle(gizmo.pivot, "Y Translate", new Vector3(0f, 15f, 0f), new Vector3(2f, 30f, 2f), normal, hilight);
		gizmo.z_Translate = Handle(gizmo.pivot, "Z Translate", new Vector3(0f, 0f, 15f), new Vector3(2f, 2f, 30f), normal, hilight);
		// Each plane handle is a 10 by 10 slab, half a unit thick, centred at 5,5, so it covers
		// the square from the pivot out to 10 on its two axes.
		gizmo.xy_Translate = Handle(gizmo.pivot, "XY Translate", new Vector3(5f, 5f, 0f), new Vector3(10f, 10f, 0.5f), normal, hilight);
		gizmo.yz_Translate = Handle(gizmo.pivot, "YZ Translate", new Vector3(0f, 5f, 5f), new Vector3(0.5f, 10f, 10f), normal, hilight);
		gizmo.zx_Translate = Handle(gizmo.pivot, "ZX Translate", new Vector3(5f, 0f, 5f), new Vector3(10f, 0.5f, 10f), normal, hilight);
		// Rotation handles are 40 by 40 slabs centred on the pivot, each 1 unit thin along the
		// axis it turns about.
		gizmo.x_Rotate = Handle(gizmo.pivot, "X Rotate", Vector3.zero, new Vector3(1f, 40f, 40f), normal, hilight);
		gizmo.y_Rotate = Handle(gizmo.pivot, "Y Rotate", Vector3.zero, new Vector3(40f, 1f, 40f), normal, hilight);
		gizmo.z_Rotate = Handle(gizmo.pivot, "Z Rotate", Vector3.zero, new Vector3(40f, 40f, 1f), normal, hilight);
		return gizmo;
	}

	/// <summary>
	/// Builds a mesh child with a box collider set to the given centre and size. The GizmoAxis on
	/// it gets the normal and highlight materials.
	/// </summary>
	static GizmoAxis Handle(GameObject pivot, string name, Vector3 center, Vector3 size, Material normal, Material hilight)
	{
		GameObject go = Shape(pivot, name);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		GizmoAxis axis = go.AddComponent<GizmoAxis>();
		axis.normalMaterial = normal;
		axis.hilightMaterial = hilight;
		return axis;
	}

	/// <summary>
	/// Category list, series list, part list, preview and search of a browser window.
	/// </summary>
	static void FillSelectWindow(SceneKit kit, SelectWindow window, GameObject templates, bool categories)
	{
		// Every child is named from the window's name with " Window" removed, followed by a suffix
		// such as " Items" or " Search".
		GameObject go = window.gameObject;
		string key = window.name.Replace(" Window", string.Empty);
		// With categories, the window gets a category list and a series list, each with an "All"
		// toggle. Without them, the series list takes the _List_01 slot and there is no second
		// list.
		if (categories)
		{
			window._List_01 = SceneKit.List(go, key + " Categories", SceneKit.ToggleRow(templates, key + " Category").gameObject);
			window._List_02 = SceneKit.List(go, key + " Series", SceneKit.ToggleRow(templates, key + " Series Row").gameObject);
			window._toggleButton_01 = SceneKit.Button<UIToggleButton>(go, key + " All Categories", "All");
			window._toggleButton_02 = SceneKit.Button<UIToggleButton>(go, key + " All Series", "All");
			window._toggleButton_02.autoChangeState = true;
		}
		else
		{
			window._List_01 = SceneKit.List(go, key + " Series", SceneKit.ToggleRow(templates, key + " Series Row").gameObject);
			window._toggleButton_01 = SceneKit.Button<UIToggleButton>(go, key + " All Series", "All");
		}
		window._toggleButton_01.autoChangeState = true;
		// Item rows carry only a picture.
		window._MainList = SceneKit.List(go, key + " Items",
			SceneKit.Row<UIListItem3>(templates, key + " Item", typeof(UITexture)).gameObject);
		window._image = SceneKit.Picture(go, key + " Preview", null);
		window._label = SceneKit.Label(go, key + " Name", string.Empty);
		window._totalCount = SceneKit.Label(go, key + " Count", "0");
		// The search input sends _OnSearch to the browser's own object, not to the screen object.
		window._search = SceneKit.Input<UITextInput2>(go, key + " Search", go, "_OnSearch");
	}

	static HelpWindow BuildHelp(SceneKit kit, GameObject windowRoot, string key)
	{
		// Each help window gets two pages in each of two languages, en and ko.
		HelpWindow help = kit.Window<HelpWindow>(windowRoot, key, false, true);
		help._next = SceneKit.Button<UICommonButton>(help.gameObject, key + " Next", ">");
		help._prev = SceneKit.Button<UICommonButton>(help.gameObject, key + " Prev", "<");
		// Pages sit in a holder, so opening the window shows the holder and leaves each page hidden
		// until the help window shows it.
		GameObject pages = SceneKit.Node(help.gameObject, "Pages");
		help._helpset = new List<HelpSet>();
		foreach (string code in new string[] { "en", "ko" })
		{
			HelpSet set = new HelpSet();
			set._code = code;
			set._helps = new List<UITexture>();
			for (int i = 1; i <= 2; i++)
			{
				// A page path is built from the language and index, for example
				// "Texture/Help/en/Help01".
				UITexture page = SceneKit.Picture(pages, key + " " + code + " " + i, "Texture/Help/" + code + "/Help0" + i);
				page.gameObject.SetActive(false);
				set._helps.Add(page);
			}
			help._helpset.Add(set);
		}
		return help;
	}

	static UITabButtonGroup Tabs(GameObject parent, string name, int defaultTab, string[] tabNames, Window[] targets)
	{
		// One button per tab name, each tied to the window at the same index in targets. Its label
		// drops "Tab ", so "Tab Gallery" reads "Gallery".
		UITabButtonGroup group = SceneKit.Add<UITabButtonGroup>(parent, name);
		group.defaultTabIndex = defaultTab;
		group.tabList = new List<UITabButton2>();
		for (int i = 0; i < tabNames.Length; i++)
		{
			UITabButton2 tab = SceneKit.Button<UITabButton2>(group.gameObject, tabNames[i], tabNames[i].Replace("Tab ", string.Empty));
			tab.targetWindow = targets[i];
			tab.tabGroup = group;
			group.tabList.Add(tab);
		}
		return group;
	}

	static Window Commands(SceneKit kit, GameObject windowRoot, string key, params MethodName[] methods)
	{
		// A closed window holding one command button per method, in the order given.
		Window window = kit.Window<Window>(windowRoot, key, false, false);
		foreach (MethodName m in methods)
		{
			kit.Command(window.gameObject, m);
		}
		return window;
	}

	static WindowSet Set(SelectionType type, Window[] open, Window[] close)
	{
		// The key is the enum name, for example "SinglePart". The open and close lists are new
		// lists copied from the arrays passed in.
		WindowSet set = new WindowSet();
		set.key = type.ToString();
		set.type = type;
		set.windows = new List<Window>(open);
		set.windowsToClose = new List<Window>(close);
		return set;
	}

	static Shortcut.Unit Unit(KeyCode key, string function, GameObject target)
	{
		// A shortcut unit fires on key-down of the key alone and calls the named function on the
		// target.
		Shortcut.Unit unit = new Shortcut.Unit();
		unit.key = key;
		unit.keyOption = KeyOption.Down;
		unit.combineOption = KeyCombine.None;
		unit.functionName = function;
		unit.target = target;
		return unit;
	}
}
