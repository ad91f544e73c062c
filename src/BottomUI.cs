/*
 * Bottom bar, active in the editor and at runtime, that opens one group of windows per selection
 * type and shows the selection's name, image and index. Open closes the windows listed to close by
 * the None group, then opens the matching group's windows, closes that group's own close list and
 * records the group as current. Close shuts the current group's windows and resets the info
 * fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]

public class BottomUI : MonoBehaviour
{
		[SerializeField]
		bool _refresh;
		public List<WindowSet> _set;

		WindowSet current;

		public UILabel _infoLabel;
		public UILabel _infoIndex;
		public UITexture _infoImage;
		public Texture _defaultImage;

		[HideInInspector]
		public string _name;
		[HideInInspector]
		public Texture _image;
		[HideInInspector]
		public string _index = "# --";

		void Start ()
		{}

		void Update ()
		{}

		/// <summary>
		/// Info is refreshed before the early return, so reopening the same type still updates the
		/// shown name, image and index; the None group's close list is applied even when no group
		/// matches type.
		/// </summary>
		public void Open(SelectionType type)
		{
				SetInfo(true);

				if (current != null && current.type == type)
				return;

				WindowSet noneSet = Find(SelectionType.None);
				if (noneSet != null)
				{
						foreach (Window w in noneSet.windowsToClose)
						{
								if (w.IsOpened)
								{
										w.Close();
								}
						}
				}

				WindowSet ws = Find(type);

				if (ws != null)
				{
						current = ws;

						foreach (Window w in ws.windows)
						{
								if (!w.IsOpened)
								{
										w.Open();
								}
						}

						foreach (Window w in ws.windowsToClose)
						{
								if (w.IsOpened)
								{
										w.Close();
								}
						}
						SetInfo(true);
				}
		}

		/// <summary>
		/// true shows _name, _image and _index; false shows an empty name, _defaultImage and "#
		/// --". Any widget that is unassigned is skipped.
		/// </summary>
		void SetInfo(bool a_set)
		{
				string name = (a_set ? _name : string.Empty);
				Texture image = (a_set ? _image : _defaultImage);
				string index = (a_set ? _index : "# --");

				if (_infoLabel != null)
				{
					_infoLabel.text = name;
				}

				if (_infoImage != null)
				{
					_infoImage.mainTexture = image;
				}


				if (_infoIndex != null)
				{
						_infoIndex.text = index;
				}
		}

		public void Close()
		{
				SetInfo(false);

				if (current == null)
						return;

				foreach (Window w in current.windows)
				{
						if (w.IsOpened)
						{
								w.Close();
						}
				}

				current = null;

		}

		/// <summary>
		/// First set with a matching key, or null when there is none.
		/// </summary>
		public WindowSet Find(string key)
		{
				return _set.Find(c => c.key == key);
		}

		public WindowSet Find(SelectionType type)
		{
				return _set.Find(c => c.type == type);
		}
}

[System.Serializable]
public class WindowSet
{
		public string key;
		public SelectionType type;
		public List<Window> windows;
		public List<Window> windowsToClose;
}
