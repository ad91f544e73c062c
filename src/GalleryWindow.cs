/*
 * Lists example robot categories and the robots in the picked ones, shows a preview of the picked
 * robot and exposes its XML asset through selectedAsset. Start fills the category list from the
 * DGNCategoryDataHelper singleton and picks the first category. That pick's handler fills the
 * robot list and picks its first robot, whose own handler then updates the preview image and name.
 * Awake clears the list and open callbacks before adding these handlers, and double-picking a
 * robot confirms the window through the OK button.
 */
using System;
using System.IO;
using UnityEngine;

/**
 * <summary> NA GalleryWindow </summary>
 */
public class GalleryWindow : Window
{
    public UIList3 _categoryList;
    public UIList3 _robotList;

    public UITexture _image;
    public UILabel _label;
    public UILabel _examCount;

    public TextAsset selectedAsset
    {
        get { return _selectedRobot; }
    }

    private TextAsset _selectedRobot;
    private Texture2D[][] previewImage;

    /// <summary> Information of files will be loaded </summary>
    private string[][] robotName;
    public UnityEngine.Object[][] _ListItems;
    private bool isLoading = true;

    private enum CategoryName { OLLO, STEM, BIOLOID, IDEAS }
    private enum CategotyCollum { Name, Path, Image }
    private enum RobotCollum { Image, Name, Textasset }
    private enum SeriesCollum { Name, Path }

    protected override void Awake()
    {
        base.Awake();

        // for change update & synchronization;
        onOpen = null;
        // onOpen gets a single handler that picks the first category when the window opens with
        // nothing picked. isLoading keeps it from picking before Start has filled the list.
        this.onOpen += () =>
        {
            if (_categoryList.PickedItems.Count == 0 && !isLoading)
            {
                if (Application.isPlaying)
                {
                    _categoryList.Pick(0, SelectedState.Selected1);
                }
            }

        };

        _categoryList.onPick = null;
        _categoryList.onPick += (itembase) =>
        {
            DrawRobotList();
        };

        _robotList.onPick = null;
        _robotList.onPick += (itembase) =>
        {
            DrawSelectedRobot();
        };


        _robotList.onDoublePick = null;
        _robotList.onDoublePick += (itembase) =>
        {
            // The double-picked item is picked first, so selectedAsset refers to it before the OK
            // handlers run.
            _robotList.PickProcess(itembase);
            okButton.onClick.Invoke();
        };

    }

    protected override void Start()
    {
        base.Start();
        if (Application.isPlaying)
        {
            DrawList();
            
            isLoading = false;
            _categoryList.Pick(0, SelectedState.Selected1);
        }
    }

    private void DrawList()
    {
        _categoryList.Clear();
        
        // Each row has three attributes. Name and path both hold the category string, which
        // DrawRobotList later matches against the category data.
        DataListItem d = new DataListItem(3);
        for (int i = 0; i < SingletonBase<DGNCategoryDataHelper>.Instance.dgnData.Length; i++)
        {
            DGNData data_set = SingletonBase<DGNCategoryDataHelper>.Instance.dgnData[i];
            d.attributes[(int)CategotyCollum.Name] = data_set.category;
            d.attributes[(int)CategotyCollum.Path] = data_set.category;
            d.attributes[(int)CategotyCollum.Image] = data_set.image;
            _categoryList.AddItem();
            _categoryList.Bind(i, d);

            _categoryList.items[i].tooltipText = data_set.category;
        }
        _categoryList.UpdateItems();
    }

    /// <summary>
    /// Rebuilds the robot list from every picked category. index runs across categories, so the
    /// rows of the second category follow those of the first.
    /// </summary>
    private void DrawRobotList()
    {
        if (_categoryList.PickedItems.Count > 0)
        {
            _robotList.Clear();
            int index = 0;
            for (int j = 0; j < _categoryList.PickedItems.Count; j++)
            {
                DataListItem d = _categoryList.PickedItems[j].GetData();
                string category_path = (string)d.attributes[(int)CategotyCollum.Name];

                // Linear search by category string; the first match wins.
                DGNData category = null;
                foreach (DGNData data in SingletonBase<DGNCategoryDataHelper>.Instance.dgnData)
                {
                    if (category_path.Equals(data.category))
                    {
                        category = data;
                        break;
                    }
                }

                if (category != null)
                {
                    DataListItem robot_d = new DataListItem(3);
                    for (int i = 0; i < category.unit.Length; i++)
                    {
                        robot_d.attributes[(int)RobotCollum.Name] = category.unit[i].name;
                        robot_d.attributes[(int)RobotCollum.Textasset] = category.unit[i].asset;
                        robot_d.attributes[(int)RobotCollum.Image] = category.unit[i].texture;
                        _robotList.AddItem();
                        _robotList.Bind(index, robot_d);
                        _robotList.items[index++].tooltipText = category.unit[i].asset.name;
                    }
                }
                else
                {
                    // Without a matching category, robots are loaded from the Resources folder
                    // XML/Robot/ plus attribute 1, and each row's image and name are read from its
                    // XML asset.
                    string robotName_path = "XML/Robot/" + d.attributes[(int)SeriesCollum.Path];
                    UnityEngine.Object[] objects = Resources.LoadAll(robotName_path, typeof(TextAsset));
                    DataListItem robot_d = new DataListItem(3);
                    for (int i = 0; i < objects.Length; i++)
                    {
                        TextAsset robot_xml = (TextAsset)objects[i];
                        robot_d.attributes[(int)RobotCollum.Image] = Robot.SmallImageFromAsset(robot_xml);
                        robot_d.attributes[(int)RobotCollum.Name] = Robot.PreviewNameFromAsset(robot_xml);
                        robot_d.attributes[(int)RobotCollum.Textasset] = robot_xml;
                        _robotList.AddItem();
                        _robotList.Bind(index++, robot_d);
                    }
                }

            }

            _robotList.UpdateItems();
        }
        // Runs even when no category is picked: it picks the first robot and shows the number of
        // rows.
        _robotList.Pick(0, SelectedState.Selected1);
        _examCount.text = _robotList.items.Count.ToString();
    }

    /// <summary>
    /// Shows the first picked robot; with nothing picked, the previous preview stays. The label is
    /// localised again because its text was just replaced with the asset name.
    /// </summary>
    private void DrawSelectedRobot()
    {
        if (_robotList.PickedItems.Count == 0)
        {
            return;
        }
        DataListItem d = _robotList.PickedItems[0].GetData();
        _selectedRobot = (TextAsset)d.attributes[(int)RobotCollum.Textasset];
        _image.mainTexture = (Texture2D)d.attributes[(int)RobotCollum.Image];
        _label.text = _selectedRobot.name;
        UIChangableLocalize l = _label.GetComponent<UIChangableLocalize>();
        if (l != null)
        {
            l.Localize();
        }
    }
}
