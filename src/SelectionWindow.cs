using UnityEngine;

public class SelectionWindow : Window
{
    public UITexture _partImage;
    public UILabel   _partLabel;
    public UILabel   _partIndex;
    public Texture   _groupIcon;
    public Texture   _default;
    public UICommonButton[] _buttons;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }
}
