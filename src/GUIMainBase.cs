/*
 * Provides the shared base for the application's main UI singleton. It picks up a file path from
 * the command line, sets the language, handles keys and shortcuts each frame, asks for
 * confirmation before quitting, and runs file dialogs on a separate thread. Subclasses supply
 * OnAwakeEvent and OnLoadUI and may override the virtual hooks. The lifecycle overrides are
 * sealed, so the order stays fixed: data then events on awake, UI load then start on start, UI
 * update then keys on update. Dialog tasks run on the WinformThread loop and report back only
 * through flags and log states, which OnUpdateUI and the _CheckAndAsyncAction coroutine read and
 * clear on the main loop.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;

using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;


using Process = System.Diagnostics.Process;
using Thread = System.Threading.Thread;
using Debug = UnityEngine.Debug;
using Application = UnityEngine.Application;


/// <summary>
/// The generic argument ties this to the singleton, which lets the static Log method reach the live
/// instance through SingletonBase&lt;GUIMainBase&gt;.Instance.
/// </summary>
public abstract class GUIMainBase : SingletonBase<GUIMainBase> {
    public Window dimWindow;
    public UIProgressWindow progressWindow;
    public UIConfirmWindow confirmWindow;
    public UIPromptWindow promptWindow;

    public UILogger3 logger;

    public string applicationName = "application name is null";

    public bool allowQuitting;

    [SerializeField]
    protected string _fileName = string.Empty;
    [SerializeField]
    protected string _fileDirectory = string.Empty;
    [SerializeField]
    protected string _fileFullPath = string.Empty;
    protected string _prevFileFullPath = string.Empty;
    [SerializeField]
    protected string _selectedExtension = string.Empty;
    private bool _isReturnKeyDown;
    private bool _isEscapeKeyDown;

    protected bool _directlyLoading;

    /// <summary>
    /// True while the dim or progress window is open. OnGUI, OnKey and the ItemsRootFocuser outline
    /// all stop when it is true, so no key is handled and no focus is drawn behind a modal overlay.
    /// </summary>
    public bool IgnoredKey
    {
        get
        {
            return dimWindow.IsOpened || progressWindow.IsOpened;
        }
    }

    /// <summary>
    /// Built in OnKey as flags from the held Alt, Ctrl and Shift keys, and reset to None in
    /// OnUpdate once no key is held. Shortcuts compare it by equality, so an extra modifier keeps a
    /// unit from firing.
    /// </summary>
    public static KeyCombine CurrentKeyCombine { get; private set; }
    public static bool IsPressMouseLeft { get; private set; }
    public static bool IsPressMouseRight { get; private set; }
    /// <summary>
    /// Tests only the Ctrl bit, so it stays true whatever other modifiers are held with Ctrl.
    /// </summary>
    public static bool IsPressCtrl
    {
        get
        {
            return (CurrentKeyCombine & KeyCombine.Ctrl) == KeyCombine.Ctrl;
        }
    }
    public static bool IsPressShift
    {
        get
        {
            return (CurrentKeyCombine & KeyCombine.Shift) == KeyCombine.Shift;
        }
    }
    public static bool IsPressAlt
    {
        get
        {
            return (CurrentKeyCombine & KeyCombine.Alt) == KeyCombine.Alt;
        }
    }

    protected Shortcut[] _cachedShortcuts;
    /// <summary>
    /// Collects the Shortcut components from this object's children the first time it is read. An
    /// empty array counts as no cache, so the search runs again on every read until at least one
    /// Shortcut exists.
    /// </summary>
    protected Shortcut[] _Shortcuts
    {
        get
        {
            if (_cachedShortcuts == null || _cachedShortcuts.Length == 0) {
                _cachedShortcuts = GetComponentsInChildren<Shortcut>();
            }
            return _cachedShortcuts;
        }
    }

    protected abstract void OnAwakeEvent();
    protected abstract void OnLoadUI();

    /// <summary>
    /// Only the first argument after the executable is taken as a file path. For example,
    /// "model.abc" gives _fileName "model" and _fileDirectory "" (the name has no directory part),
    /// and the full path is resolved against the current directory. These fields and
    /// _directlyLoading are set before OnAwakeData and OnAwakeEvent run, so both hooks can read
    /// them.
    /// </summary>
    protected sealed override void OnAwake()
    {
        base.OnAwake();

        string[] args = System.Environment.GetCommandLineArgs();
        if (args.Length > 1) {
            string tempPath = args[1];
            _fileName = Path.GetFileNameWithoutExtension(tempPath);
            _fileDirectory = Path.GetDirectoryName(tempPath);
            _fileFullPath = Path.GetFullPath(tempPath);
            Debug.LogWarning("DIRECT LOAD TEST : " + _fileFullPath);

            _directlyLoading = true;
        }

        OnAwakeData();
        OnAwakeEvent();
    }

    /// <summary>
    /// OnLoadUI runs synchronously. OnLoadUIAsync then starts as a coroutine, whose code up to its
    /// first yield runs at once. OnStartUI runs last and restores the dialog directory.
    /// </summary>
    protected sealed override void OnStart()
    {
        base.OnStart();

        OnLoadUI();
        StartCoroutine(OnLoadUIAsync());

        OnStartUI();
    }

    protected sealed override void OnUpdate()
    {
        base.OnUpdate();

        OnUpdateUI();

        OnKey();

        // OnKey returns early while input is ignored or a text field has focus, which leaves the
        // previous combination in place. This reset clears that stale combination once no key is
        // held.
        if (!Input.anyKey && !Input.anyKeyDown) {
            CurrentKeyCombine = KeyCombine.None;
        }
    }

    /// <summary>
    /// Return and Escape come from IMGUI key events here rather than from Input polling. The down
    /// flags make each press fire once, even though KeyDown can repeat while the key is held; the
    /// matching KeyUp clears the flag.
    /// </summary>
    protected virtual void OnGUI()
    {
        if (IgnoredKey) return;

        Event ev = Event.current;
        if (ev == null) return;
        if (!ev.isKey) return;

        if (ev.keyCode == KeyCode.Return) {
            if (!_isReturnKeyDown && ev.type == EventType.KeyDown) {
                _isReturnKeyDown = true;
                OnKeyDownReturn();
            }
            if (ev.type == EventType.KeyUp) {
                _isReturnKeyDown = false;
            }
        }

        if (ev.keyCode == KeyCode.Escape) {
            if (!_isEscapeKeyDown && ev.type == EventType.KeyDown) {
                _isEscapeKeyDown = true;
                OnKeyDownEscape();
            }
            if (ev.type == EventType.KeyUp) {
                _isEscapeKeyDown = false;
            }
        }
    }

    /// <summary>
    /// Per frame: arrow keys go to the focused increase/decrease control, modifiers are sampled,
    /// the current items root gets arrow, tab and clipboard keys, and then every shortcut unit is
    /// checked against the combination.
    /// </summary>
    protected virtual void OnKey()
    {
        if (IgnoredKey || UICamera.inputHasFocus) return;

        // Runs only while no confirm or prompt window is open. Entries whose GameObject is
        // inactive are popped until an active control gets the arrow keys or the stack runs empty.
        if (!confirmWindow.IsOpened && !promptWindow.IsOpened) {
            while (true) {
                var current = RNguiIncreaseDecrease.keyFocusedStack.Current;
                if (current == null) {
                    break;
                }
                else if (!current.gameObject.activeInHierarchy) {
                    RNguiIncreaseDecrease.keyFocusedStack.RemoveCurrent();
                }
                else {
                    current.CheckPressArrowKey();
                    break;
                }
            }
        }

        IsPressMouseLeft = Input.GetMouseButton(0);
        IsPressMouseRight = Input.GetMouseButton(1);

        // Rebuilt from scratch each frame; for example, Left Ctrl with Right Shift held gives Ctrl
        // | Shift.
        CurrentKeyCombine = KeyCombine.None;

        if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) {
            CurrentKeyCombine |= KeyCombine.Alt;
        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
            CurrentKeyCombine |= KeyCombine.Ctrl;
        }
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
            CurrentKeyCombine |= KeyCombine.Shift;
        }

        // Read once so that every copy, paste and undo check below tests the same frame's
        // key-down.
        bool doCopy = Input.GetKeyDown(KeyCode.C);
        bool doPaste = Input.GetKeyDown(KeyCode.V);
        bool doUndo = Input.GetKeyDown(KeyCode.Z);

        var itemsRootControl = FindCurrentItemsRoot();

        if (itemsRootControl != null
            && !confirmWindow.IsOpened
            && !promptWindow.IsOpened) {
            if (itemsRootControl.useArrowKey) {
                itemsRootControl.CheckPressArrowKey();
            }
            itemsRootControl.CheckPressTabKey();
            if (itemsRootControl.useCopyPaste) {
                // These compare the whole combination, so Ctrl+C copies but Ctrl+Alt+C does
                // nothing. Z with exactly Ctrl undoes, and Z with a combination equal to
                // Ctrl_Shift redoes.
                if (CurrentKeyCombine == KeyCombine.Ctrl && doCopy) itemsRootControl.OnCopy();
                if (CurrentKeyCombine == KeyCombine.Ctrl && doPaste) itemsRootControl.OnPaste();
                if (CurrentKeyCombine == KeyCombine.Ctrl && doUndo) itemsRootControl.OnUndo();
                if (CurrentKeyCombine == KeyCombine.Ctrl_Shift && doUndo) itemsRootControl.OnRedo();
            }
        }

        // A unit fires only when its combineOption equals the current combination. Down counts the
        // first frame, Press counts every held frame, and Up counts the release frame. A match
        // sends functionName to the target's GameObject, and DontRequireReceiver means no error is
        // raised if nothing handles it.
        foreach (var shortcut in _Shortcuts) {
            foreach (var unit in shortcut.units) {
                if (unit.combineOption != CurrentKeyCombine) continue;

                bool click = false;
                switch (unit.keyOption) {
                    // A unit set to None never fires.
                    case KeyOption.None:
                        break;
                    case KeyOption.Down:
                        click = Input.GetKeyDown(unit.key);
                        break;
                    case KeyOption.Press:
                        click = Input.GetKey(unit.key);
                        break;
                    case KeyOption.Up:
                        click = Input.GetKeyUp(unit.key);
                        break;
                    // Logs an error that names the shortcut and key for any keyOption with no case
                    // above.
                    default:
                        Debug.LogError("미구현되었습니다. " + shortcut.shortcutName + ":" + unit.key);
                        break;
                }
                if (click) {
                    unit.target.gameObject.SendMessage(unit.functionName, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while an NGUI input field is selected, so the field keeps the Escape key.
    /// Otherwise, when the focused cancel button's window is open, its onClick runs if one is set.
    /// </summary>
    protected void OnKeyDownEscape()
    {
        if (UICamera.selectedObject != null && UICamera.selectedObject.GetComponent<UIInput>() != null) {
            return;
        }

        UICommonButton cancelButton = Window.FocusedCancelButton;
        if (cancelButton != null) {
            if (cancelButton.window.IsOpened) {
                if (cancelButton.onClick != null) cancelButton.onClick();
            }
            else {
                OnKeyDownEscape();
            }
        }

    }

    /// <summary>
    /// Shift+Return is left alone when either text editor type has a focused multiline editor, and
    /// so is any Return while an input field is selected. Otherwise the focused OK button's onClick
    /// runs, but only when its window is open and the button is enabled.
    /// </summary>
    protected void OnKeyDownReturn()
    {
        Event ev = Event.current;

        if ((UITextEditor.FocusedTextEditor != null && UITextEditor.FocusedTextEditor.multiline
            || UITextEditor2.FocusedTextEditor != null && UITextEditor2.FocusedTextEditor.multiline)
            && ev != null && ev.shift) {
            Debug.Log("MULTI LINE");
            return;
        }

        if (UICamera.selectedObject != null && UICamera.selectedObject.GetComponent<UIInput>() != null) {
            return;
        }

        UICommonButton okButton = Window.FocusedOkButton;
        if (okButton != null) {
            Debug.Log(okButton);
            if (okButton.window.IsOpened) {
                if (okButton.onClick != null && okButton.IsEnabled) okButton.onClick();
            }
            else {
                OnKeyDownReturn();
            }
        }
    }


    /// <summary>
    /// A stored Language value is treated as an ISO 639-1 code and converted to a system language
    /// name. Without one, the name of the OS language from Application.systemLanguage is used, for
    /// example "English".
    /// </summary>
    protected virtual void OnAwakeData()
    {
        string languageKey = Configuration.GetValue("Language");
        string language =
            string.IsNullOrEmpty(languageKey) ? Application.systemLanguage.ToString() :
            Localization.ConvertIso639_1ToSystemLanguage(languageKey);

        Debug.Log(language);
        SingletonBase<Localization>.Instance.ChangeLanguage(language);
    }

    /// <summary>
    /// Yields nothing by default; subclasses can override it to spread loading over several frames.
    /// </summary>
    protected virtual System.Collections.IEnumerator OnLoadUIAsync()
    {
        yield break;
    }

    protected virtual void OnStartUI()
    {
        _ResetFileDialogPath();
    }

    /// <summary>
    /// Applies, on the main loop, what the dialog tasks flagged: the dialog directory is stored in
    /// PlayerPrefs and the dim window is closed. Both log states return to None every frame, so
    /// each result is reported only once.
    /// </summary>
    protected virtual void OnUpdateUI()
    {
        if (_doUpdateDialogPath) {
            _doUpdateDialogPath = false;
             PlayerPrefs.SetString("dialogPathKey", _fileDirectory);
        }

        if (_doCloseDim) {
            _doCloseDim = false;
            dimWindow.Close();
        }

        // Only a failure produces a message; Success and Cancel are consumed without output.
        switch (_openLog) {
            case LogState.None:
                break;
            case LogState.Success:
                break;
            case LogState.Fail:
                Log(LogType.Error, "Failed to open file.");
                break;
            case LogState.Cancel:
                break;
            default:
                break;
        }
        _openLog = LogState.None;

        switch (_saveLog) {
            case LogState.None:
                break;
            case LogState.Success:
                break;
            case LogState.Fail:
                Log(LogType.Error, "Failed to save file.");
                break;
            case LogState.Cancel:
                break;
            default:
                break;
        }
        _saveLog = LogState.None;
    }


    /// <summary>
    /// Unless allowQuitting is set, the quit is cancelled and the confirm window is shown. Its OK
    /// handler sets allowQuitting and calls Application.Quit again, which then reaches OnQuitUI.
    /// </summary>
    protected sealed override void OnApplicationQuit()
    {
        base.OnApplicationQuit();

        if (!allowQuitting) {
            Application.CancelQuit();
            OnClickQuit();
        }
        else {
            OnQuitUI();
        }
    }

    /// <summary>
    /// _KillWinformThread ends the whole process as well, so nothing is expected to run after this.
    /// </summary>
    protected virtual void OnQuitUI()
    {
        _KillWinformThread();
    }

    /// <summary>
    /// onCancel is cleared so that a handler left from an earlier use of the shared confirm window
    /// does not run.
    /// </summary>
    protected virtual void OnClickQuit()
    {
        confirmWindow.textViewer.Text = string.Format("Quit {0} ?", applicationName);
        confirmWindow.onOK = () =>
        {
            allowQuitting = true;
            Application.Quit();
        };
        confirmWindow.onCancel = null;
        confirmWindow.Open();
    }
    public virtual void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Walks the focus stack from the top and discards entries that are disabled or closed. It
    /// returns the first enabled, open control, or null when the stack runs out.
    /// </summary>
    public static UIItemsRootControl FindCurrentItemsRoot()
    {
        var stack = UIItemsRootControl.keyFocusedStack;

        UIItemsRootControl itemsRootControl = null;
        while (true) {
            itemsRootControl = stack.Current;
            if (itemsRootControl != null) {
                if (!itemsRootControl.enabled || !itemsRootControl.IsOpened) {
                    if (!stack.RemoveCurrent()) {
                        break;
                    }
                }
                else {
                    break;
                }
            }
            else {
                break;
            }
        }

        return itemsRootControl;
    }

    /// <summary>
    /// Created by _InitializeDialogThread; _OpenWinform needs it to exist and to hold the requested
    /// key.
    /// </summary>
    WinformThread _winformThread;

    /// <summary>
    /// For each pair, registers an open task and a save task under their keys, then starts the
    /// dialog thread. The open dialog offers every extension in the pair but the save dialog offers
    /// only the first, so each pair needs at least one extension. Dictionary.Add throws on a
    /// repeated key, so keys must be unique across all pairs. After each dialog call, the task asks
    /// the main loop to close the dim window and to store the directory.
    /// </summary>
    protected void _InitializeDialogThread(params WinformThread.KeyExtensionPair[] keps)
    {
        _winformThread = new WinformThread();

        foreach (var kep in keps) {
            string[] extensions = kep.extensions;
            _winformThread.taskList.Add(kep.openKey,
                    new WinformThread.Task
                    {
                        onOpenDialog = () =>
                        {
                            DialogHelper.OpenOpenFileDialog(ref _fileDirectory,
                            ref _fileName,
                            ref _selectedExtension,
                            filePath =>
                            {
                                _fileFullPath = filePath;
                                _doStartAsyncMethod = true;
                                _openLog = LogState.Success;
                            },
                            filePath =>
                            {
                                _doCancelAsyncMethod = true;
                                _openLog = LogState.Cancel;
                            },
                            () =>
                            {
                                _doFailAsyncMethod = true;
                                _openLog = LogState.Fail;
                            },
                             extensions);
                            _doCloseDim = true;
                            _doUpdateDialogPath = true;
                        }
                    });
            _winformThread.taskList.Add(kep.saveKey,
                new WinformThread.Task
                {
                    onOpenDialog = () =>
                    {
                        DialogHelper.OpenSaveFileDialog(ref _fileDirectory,
                        ref _fileName,
                        ref _selectedExtension,
                        filePath =>
                        {
                            _fileFullPath = filePath;
                            _doStartAsyncMethod = true;
                            _saveLog = LogState.Success;
                        },
                        filePath =>
                        {
                            _doCancelAsyncMethod = true;
                            _saveLog = LogState.Cancel;
                        },
                        () =>
                        {
                            _doFailAsyncMethod = true;
                            _saveLog = LogState.Fail;
                        },
                        new string[] { extensions[0] });
                        _doCloseDim = true;
                        _doUpdateDialogPath = true;
                    }
                });

        }
        _winformThread.StartDialogThread();
    }

    /// <summary>
    /// WinformThread.Kill also terminates the current process, so this call ends the application.
    /// </summary>
    protected void _KillWinformThread()
    {
        if (_winformThread != null) {
            _winformThread.Kill();
            _winformThread = null;
        }
    }
    /// <summary>
    /// Opens the dim overlay and flags the task so the dialog thread shows it on its next pass. It
    /// then starts a coroutine that waits for the result. The key must have been registered by
    /// _InitializeDialogThread, or the dictionary lookup throws.
    /// </summary>
    protected void _OpenWinform(string key, System.Action okAction, System.Action cancelAction)
    {
        dimWindow.Open();
        _winformThread.taskList[key].OpenDialog();
        StartCoroutine(_CheckAndAsyncAction(okAction, cancelAction));
    }

    /// <summary>
    /// Set by the dialog callbacks on the dialog thread and consumed by _CheckAndAsyncAction on the
    /// main loop.
    /// </summary>
    private bool _doStartAsyncMethod;
    private bool _doCancelAsyncMethod;
    private bool _doFailAsyncMethod;
    /// <summary>
    /// Checks once per frame until any result flag is set. It then runs okAction for a chosen file
    /// or cancelAction for a cancelled dialog and clears that flag; a failure only clears its flag.
    /// Every task shares these flags, so the first waiting coroutine takes the result.
    /// </summary>
    private System.Collections.IEnumerator _CheckAndAsyncAction(System.Action okAction,
        System.Action cancelAction)
    {
        while (!_doStartAsyncMethod && !_doCancelAsyncMethod && !_doFailAsyncMethod) {
            yield return null;
        }

        if (_doStartAsyncMethod) {
            _doStartAsyncMethod = false;
            if (okAction != null) {
                okAction();
            }
        }

        if (_doCancelAsyncMethod) {
            _doCancelAsyncMethod = false;
            if (cancelAction != null) {
                cancelAction();
            }
        }

        if (_doFailAsyncMethod) {
            _doFailAsyncMethod = false;
        }
    }


    /// <summary>
    /// Set on the dialog thread once the dialog call returns, and applied and cleared by
    /// OnUpdateUI.
    /// </summary>
    private bool _doUpdateDialogPath;
    private bool _doCloseDim;


    /// <summary>
    /// Keeps a directory that came from the command line. Otherwise it falls back to the one
    /// OnUpdateUI stored, or to an empty string if none was ever stored.
    /// </summary>
    private void _ResetFileDialogPath()
    {
        if (string.IsNullOrEmpty(_fileDirectory)) {
            _fileDirectory = PlayerPrefs.GetString("dialogPathKey");
        }
    }

    /// <summary>
    /// Adds one filter entry per extension; for example, {"abc","xyz"} gives "abc files
    /// (*.abc)|*.abc|xyz files (*.xyz)|*.xyz". FilterIndex is one-based, so it selects the last
    /// entry. On OK, the callback gets the full path before the ref name and directory are updated.
    /// On cancel, the callback gets whatever FileName the dialog holds.
    /// </summary>
    private static void _OpenOpenFileDialog(ref string initialDirectory, ref string fileName, Action<string> onOK, Action<string> onCancel, params string[] extensions)
    {
        System.Windows.Forms.Application.EnableVisualStyles();

        OpenFileDialog ofd = new OpenFileDialog();

        if (!string.IsNullOrEmpty(initialDirectory)) {
            ofd.InitialDirectory = initialDirectory;
        }

        ofd.FilterIndex = extensions.Length;
        ofd.Filter = string.Format("{0} files (*.{0})|*.{0}", extensions[0]);
        ofd.DefaultExt = extensions[0];
        ofd.ValidateNames = true;
        ofd.SupportMultiDottedExtensions = false;
        ofd.AutoUpgradeEnabled = true;
        ofd.AddExtension = false;

        for (int i = 1; i < extensions.Length; i++) {
            ofd.Filter += string.Format("|{0} files (*.{0})|*.{0}", extensions[i]);
        }

        if (ofd.ShowDialog() == DialogResult.OK) {
            if (onOK != null) {
                onOK(ofd.FileName);
            }
            fileName = Path.GetFileNameWithoutExtension(ofd.FileName);
            initialDirectory = Path.GetDirectoryName(ofd.FileName);
        }
        else {
            if (onCancel != null) {
                onCancel(ofd.FileName);
            }
        }
    }

    /// <summary>
    /// Proposes the current name plus the extension, for example "walk" and "abc" give "walk.abc".
    /// An empty name falls back to NewMotion with the extension. Only that one extension appears in
    /// the filter.
    /// </summary>
    private static void _OpenSaveFileDialog(ref string initialDirectory, ref string fileName,
        Action<string> onOK, Action<string> onCancel, string extension)
    {
        System.Windows.Forms.Application.EnableVisualStyles();

        SaveFileDialog ofd = new SaveFileDialog();

        if (!string.IsNullOrEmpty(initialDirectory)) {
            ofd.InitialDirectory = initialDirectory;
        }
        if (fileName == string.Empty) {
            ofd.FileName = "NewMotion." + extension;
        }
        else {
            ofd.FileName = fileName + "." + extension;
        }
        ofd.Filter = string.Format("{0} files (*.{0})|*.{0}", extension);
        DialogResult result = ofd.ShowDialog();
        if (result == DialogResult.OK) {
            if (onOK != null) {
                onOK(ofd.FileName);
            }
            fileName = Path.GetFileNameWithoutExtension(ofd.FileName);
            initialDirectory = Path.GetDirectoryName(ofd.FileName);
        }
        else {
            if (onCancel != null) {
                onCancel(ofd.FileName);
            }
        }
    }

    // log -----------------------------------------------

    public enum LogState
    {
        /// <summary>
        /// Result of the last open or save dialog; None means no result is waiting to be reported.
        /// </summary>
        None,
        Success,
        Fail,
        Cancel
    }
    public enum LogType
    {
        Notice,
        Error
    }

    /// <summary>
    /// Written by the dialog callbacks on the dialog thread, then reported and reset to None by
    /// OnUpdateUI.
    /// </summary>
    protected LogState _openLog;
    protected LogState _saveLog;

    private static Color32 _noticeLogColor = new Color32(0, 255, 55, 255);
    private static Color32 _errorLogColor = new Color32(255, 55, 0, 255);
    private static string _noticeTag = "Notice";
    private static string _errorTag = "Error";

    /// <summary>
    /// Needs the GUIMainBase instance to exist. Without a logger set on it, messages go to the
    /// Unity console. With one, they go to the on-screen logger with a coloured tag, and a notice
    /// or warning sound plays.
    /// </summary>
    public static void Log(LogType type, string message)
    {
        UILogger3 logger = SingletonBase<GUIMainBase>.Instance.logger;
        if (logger == null) {
            switch (type) {
                case LogType.Notice:
                    Debug.Log(message);
                    break;
                case LogType.Error:
                    Debug.LogError(message);
                    break;
                default:
                    break;
            }
        }
        else {
            switch (type) {
                case LogType.Notice:
                    logger.Log(_noticeLogColor, _noticeTag, message);
                    UIAudioManager.PlaySound(UIAudioManager.SoundType.Notice);
                    break;
                case LogType.Error:
                    logger.Log(_errorLogColor, _errorTag, message);
                    UIAudioManager.PlaySound(UIAudioManager.SoundType.Warning);
                    break;
                default:
                    break;
            }
        }
    }
}

/// <summary>
/// Runs file-dialog tasks on a background thread. Tasks are stored in taskList and each shows its
/// dialog on the loop pass after OpenDialog flags it. Changing taskList while the thread enumerates
/// it would make the enumeration throw, so every task must be added before StartDialogThread.
/// </summary>
public class WinformThread {
    public class KeyExtensionPair {
        public string openKey;
        public string saveKey;
        public string[] extensions;
    }
    public Dictionary<string, Task> taskList = new Dictionary<string, Task>();

    private bool _isPlayingOpenThread;
    Thread _dialogThread;

    public void StartDialogThread()
    {

        // Spins over all tasks until _isPlayingOpenThread is cleared, so every dialog is shown
        // from this thread.
        ThreadStart thread = new ThreadStart(() =>
        {
            Debug.Log(Clipboard.GetText());
            Debug.Log(taskList.Count);
            while (_isPlayingOpenThread) {
                foreach (var task in taskList.Values) {
                    task.Process();
                }
            }
        });
        _dialogThread = new Thread(thread);
        // A background thread does not keep the process alive on its own.
        _dialogThread.IsBackground = true;
        // Set before Start so the loop does not see false and exit at once.
        _isPlayingOpenThread = true;
        _dialogThread.Start();
    }

    /// <summary>
    /// Clears the loop flag, aborts the thread if it is still alive, and then terminates the
    /// current process, so nothing after this call runs.
    /// </summary>
    public void Kill()
    {
        Debug.Log("Call Kill");
        _isPlayingOpenThread = false;
        if (_dialogThread != null) {
            if (_dialogThread.IsAlive) {
                _dialogThread.Abort();
            }
            _dialogThread = null;
        }
        Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// OpenDialog only sets a request flag and can be called from the main loop. Process, called
    /// from the dialog thread, clears the flag and runs onOpenDialog once per request.
    /// </summary>
    public class Task {
        public Action onOpenDialog;

        private bool _doOpen;

        public void OpenDialog()
        {
            _doOpen = true;
        }
        public void Process()
        {
            if (_doOpen) {
                _doOpen = false;
                if (onOpenDialog != null) onOpenDialog();
            }
        }
    }
}
