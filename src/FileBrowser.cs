/*
 * Extends DialogBox into an open/save file picker. The left list holds platform drive and shortcut
 * roots. The right list holds a parent entry plus the visible subfolders and files of
 * _currentPath, and a text field holds the name. OpenFile and SaveFile set the mode and labels,
 * rebuild both lists, then show the window. The last confirmed folder is kept in PlayerPrefs and
 * restored at initialization.
 */
using UnityEngine;
using System.Collections;

public class FileBrowser : DialogBox {
	public enum Mode {
		Open,
		Save,
	}

	public bool filterFiles = false;
	public string[] filterFileExtensions = null;
	public bool autoAddExtension;
	public string addedExtension;
	public Texture driveIcon;
	public Texture folderIcon;
	public Texture fileIcon;
	public ListView drives;
	public ListView folders;
	private Mode _currentMode;
	private string _currentPath;
	private string _fileName = string.Empty;

	protected override void OnInitialized() {
		windowSize = new Vector2(500, 400);
		_currentPath = PlayerPrefs.GetString("FileBrowserPath");
	}
	
	protected override void OnGUIProcess(Rect rectClient) {
		// Drives and folders.
		float heightList = rectClient.height * 0.9f;
		Rect rectDrives = new Rect(rectClient.x, rectClient.y, rectClient.width * 0.3f, heightList);
		// Drive entries carry their full path as tag, so choosing one moves _currentPath there; in
		// Open mode the old name is cleared because it belonged to the previous folder.
		if (drives.OnGUI(rectDrives)) {
			if (drives.selectedItem != null) {
				_currentPath = drives.selectedItem.tag;
				if (_currentMode == Mode.Open) {
					_fileName = string.Empty;
				}
			}
			RefreshFolders();
		}
		Rect rectFolders = new Rect(rectDrives.x + rectDrives.width + 5, rectDrives.y, rectClient.width - (rectDrives.width + 5), heightList);
		if (folders.OnGUI(rectFolders)) {
			if (folders.selectedItem != null) {
				// Any entry whose tag is not an existing file, including the parent entry, is
				// navigated into; a file only fills the name.
				if (!System.IO.File.Exists(folders.selectedItem.tag)) {
					_currentPath = folders.selectedItem.tag;
					if (_currentMode == Mode.Open) {
						_fileName = string.Empty;
					}
					RefreshFolders();
				} else {
					_fileName = System.IO.Path.GetFileName(folders.selectedItem.tag);
				}
			}
		}

		// File name.
		Rect rectName = new Rect(rectClient.x, rectFolders.y + rectFolders.height + 5, 50, 25);
		GUI.Label(rectName, "Name :");
		Rect rectEdit = new Rect(rectName.x + rectName.width + 5, rectName.y, rectClient.width - (rectName.width + 5), rectName.height);
		// In Open mode the name field is read-only, so a name can only come from picking a file.
		if (_currentMode == Mode.Open) {
			GUI.enabled = false;
		} else {
			GUI.enabled = true;	
		}
		_fileName = GUI.TextField(rectEdit, _fileName);
		GUI.enabled = true;
		// OK, and with it the Return key in DialogBox, is enabled only while a name is present.
		if (_fileName.Length > 0) {
			_guiOKEnable = true;
		} else {
			_guiOKEnable = false;
		}
	}

	protected override void OnOK() {
		// Only the folder is remembered, and only on confirm.
		PlayerPrefs.SetString("FileBrowserPath", _currentPath);
	}
	
	protected override void OnCancel() {
	}

	public string FileName {
		get {
			// With addedExtension ".txt", the name "notes" becomes "notes.txt", and the getter
			// writes that back into _fileName; "notes.csv" is left alone.
			if (autoAddExtension) {
				if (_fileName.Length > 0) {
					if (System.IO.Path.GetExtension(_fileName).Length == 0) {
						_fileName = _fileName + addedExtension;
					}
				}
			}
			// Trailing separators are trimmed first, so on Windows "C:\" plus "a.txt" gives
			// "C:\a.txt", not a doubled separator.
			return _currentPath.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + _fileName;
		}
	}
	
	public void OpenFile() {
		_currentMode = Mode.Open;
		windowTitle = "Open File";
		_guiOK.text = "Open";
		RefreshDrives();
		base.Show();
	}
	
	public void SaveFile() {
		_currentMode = Mode.Save;
		windowTitle = "Save File";
		_guiOK.text = "Save";
		RefreshDrives();
		base.Show();
	}

	private void RefreshDrives() {
		drives.ClearItem();
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {	// WIN
			drives.AddItem(new ListItem("Desktop", folderIcon, System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)));
			drives.AddItem(new ListItem("My Documents", folderIcon, System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments)));
			string[] driveTable = System.IO.Directory.GetLogicalDrives();
			for (int i=0;i<driveTable.Length;i++) {
				drives.AddItem(new ListItem(driveTable[i], driveIcon, driveTable[i]));
			}
		} else if (Application.platform == RuntimePlatform.Android) {
			drives.AddItem(new ListItem("/sdcard", driveIcon, "/sdcard"));
		} else {	// MAC
			drives.AddItem(new ListItem("Desktop", folderIcon, System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)));
			drives.AddItem(new ListItem("My Documents", folderIcon, System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments)));
			System.IO.DirectoryInfo di = new System.IO.DirectoryInfo("/Volumes");
			System.IO.DirectoryInfo[] driveTable = di.GetDirectories();
			for (int i=0;i<driveTable.Length;i++) {
				drives.AddItem(new ListItem(driveTable[i].Name, driveIcon, driveTable[i].FullName));
			}
		}

		string root = null;
		try {
			// If GetPathRoot throws, the path is handled as if it returned null: the first drive
			// entry becomes the current path.
			root = System.IO.Path.GetPathRoot(_currentPath);
		} catch (System.Exception) {
			root = null;
		}
		if (root == null) {
			drives.selectedIndex = 0;
			if (drives.selectedItem != null) {
				_currentPath = drives.selectedItem.tag;
			}
		} else {
			drives.selectedTag = root;
		}

		RefreshFolders();
	}
	
	private void RefreshFolders() {
		folders.ClearItem();
		if (drives.selectedItem != null) {
			// Parent folder.
			int lastIndex = _currentPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar, _currentPath.Length - 2);
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {	// MAC
				if (lastIndex!= -1 && lastIndex < _currentPath.Length - 1) {
					folders.AddItem(new ListItem("\\..", folderIcon, _currentPath.Substring(0, lastIndex + 1)));
				}		
			} else if (Application.platform == RuntimePlatform.Android) {
				if (!_currentPath.Equals("/sdcard")) {
					folders.AddItem(new ListItem("\\..", folderIcon, _currentPath.Substring(0, lastIndex + 1)));
				}
			} else {	// WIN
				if (lastIndex!= -1 && lastIndex < _currentPath.Length - 1) {
					folders.AddItem(new ListItem("\\..", folderIcon, _currentPath.Substring(0, lastIndex + 1)));
				}
			}
			
			// Folder and file.
			try {
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(_currentPath);
				System.IO.DirectoryInfo[] dirTable = di.GetDirectories();
				for (int i=0;i<dirTable.Length;i++) {
					if ((dirTable[i].Attributes & System.IO.FileAttributes.Hidden) != System.IO.FileAttributes.Hidden &&
						(dirTable[i].Attributes & System.IO.FileAttributes.System) != System.IO.FileAttributes.System) {
						folders.AddItem(new ListItem(dirTable[i].Name, folderIcon, dirTable[i].FullName));
					}
				}
				ArrayList fileList = new ArrayList(di.GetFiles());
				// Filter files if selected.
				if (filterFiles) {
					if (filterFileExtensions != null) {
						for (int i=0;i<fileList.Count;i++) {
							System.IO.FileInfo fileInfo = (System.IO.FileInfo)fileList[i];
							if ((fileInfo.Attributes & System.IO.FileAttributes.Hidden) != System.IO.FileAttributes.Hidden &&
								(fileInfo.Attributes & System.IO.FileAttributes.System) != System.IO.FileAttributes.System) {
								if (System.Array.IndexOf(filterFileExtensions, fileInfo.Extension) < 0) {
									// Stepping i back after RemoveAt re-checks the item that moved
									// into the freed slot.
									fileList.RemoveAt(i--);
								}
							} else {
								fileList.RemoveAt(i--);
							}
						}
					}
				}
				for (int i=0;i<fileList.Count;i++) {
					System.IO.FileInfo fileInfo = (System.IO.FileInfo)fileList[i];
					folders.AddItem(new ListItem(fileInfo.Name, fileIcon, fileInfo.FullName));
				}
			} catch (System.Exception) {
			}

			// The full FileName path is passed as the tag to select; reading it may also append
			// addedExtension to _fileName.
			folders.selectedTag = FileName;
		}
	}
}
