using System;
using System.IO;
using System.Windows.Forms;

using Debug = UnityEngine.Debug;

/// <summary>
/// Native open and save file dialogs. They block, so they are called on the dialog thread
/// (WinformThread), not the main loop. On OK the directory, name (without extension) and chosen
/// extension are written back before onOK gets the full path; on cancel onCancel gets the path
/// as the dialog left it; any exception goes to onFail.
/// </summary>
public static class DialogHelper
{
	/// <summary>
	/// One filter entry per extension, in order; the last one is preselected.
	/// </summary>
	public static void OpenOpenFileDialog(ref string initialDirectory, ref string fileName, ref string selectedExtension,
		Action<string> onOK, Action<string> onCancel, Action onFail, params string[] extensions)
	{
		_Show(false, ref initialDirectory, ref fileName, ref selectedExtension, onOK, onCancel, onFail, extensions);
	}

	/// <summary>
	/// Suggests the current name, or "NewRobot", with the first extension; a name typed without
	/// an extension gets the chosen filter's. Overwriting is not asked here: the caller asks.
	/// </summary>
	public static void OpenSaveFileDialog(ref string initialDirectory, ref string fileName, ref string selectedExtension,
		Action<string> onOK, Action<string> onCancel, Action onFail, params string[] extensions)
	{
		_Show(true, ref initialDirectory, ref fileName, ref selectedExtension, onOK, onCancel, onFail, extensions);
	}

	static void _Show(bool save, ref string initialDirectory, ref string fileName, ref string selectedExtension,
		Action<string> onOK, Action<string> onCancel, Action onFail, string[] extensions)
	{
		try
		{
			System.Windows.Forms.Application.EnableVisualStyles();

			using (FileDialog dialog = save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
			{
				if (!string.IsNullOrEmpty(initialDirectory))
				{
					dialog.InitialDirectory = initialDirectory;
				}

				if (save)
				{
					if (string.IsNullOrEmpty(fileName))
					{
						dialog.FileName = "NewRobot." + extensions[0];
					}
					else
					{
						dialog.FileName = fileName + "." + extensions[0];
					}
				}

				dialog.Filter = _Filter(extensions);
				dialog.FilterIndex = save ? 1 : extensions.Length;
				dialog.DefaultExt = extensions[0];
				dialog.AddExtension = save;
				if (save)
				{
					((SaveFileDialog)dialog).OverwritePrompt = false;
				}
				else
				{
					dialog.ValidateNames = true;
					dialog.SupportMultiDottedExtensions = false;
					dialog.AutoUpgradeEnabled = true;
				}

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					_Chosen(dialog.FileName, dialog.FilterIndex, extensions, ref initialDirectory, ref fileName, ref selectedExtension);
					if (onOK != null)
					{
						onOK(dialog.FileName);
					}
				}
				else
				{
					if (onCancel != null)
					{
						onCancel(dialog.FileName);
					}
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e);
			if (onFail != null)
			{
				onFail();
			}
		}
	}

	/// <summary>
	/// {"dgn", "txt"} gives "dgn files (*.dgn)|*.dgn|txt files (*.txt)|*.txt".
	/// </summary>
	static string _Filter(string[] extensions)
	{
		string filter = string.Empty;

		for (int i = 0; i < extensions.Length; i++)
		{
			if (i > 0)
			{
				filter += "|";
			}
			filter += string.Format("{0} files (*.{0})|*.{0}", extensions[i]);
		}

		return filter;
	}

	/// <summary>
	/// The extension is the file's own, or the chosen filter's when the file has none.
	/// </summary>
	static void _Chosen(string path, int filterIndex, string[] extensions,
		ref string initialDirectory, ref string fileName, ref string selectedExtension)
	{
		initialDirectory = Path.GetDirectoryName(path);
		fileName = Path.GetFileNameWithoutExtension(path);

		string extension = Path.GetExtension(path).TrimStart('.');
		if (string.IsNullOrEmpty(extension) && filterIndex >= 1 && filterIndex <= extensions.Length)
		{
			extension = extensions[filterIndex - 1];
		}
		selectedExtension = extension;
	}
}
