/*
 * UILocalize subclass that can re-localize itself when something else rewrites its text. It offers
 * two setters: text localizes after writing, and textonly writes without localizing.
 */
using UnityEngine;

public class LocalizedLabel : UILocalize
{
	[SerializeField] private string _text;


	public bool changeMonitoring = false;
	protected string _prevText;

	protected override void _ChangeKey(string text)
	{
		base._ChangeKey(text);
		// The key follows the text passed in, so later Localize calls use it.
		key = text;
	}

	protected void Update()
	{
		// With changeMonitoring on, any difference from the text recorded after the last Localize
		// triggers another Localize on that frame.
		if(gameObject.activeInHierarchy && changeMonitoring)
		{
			if(_prevText!=label.text)
				Localize();
		}
	}

	public override void Localize()
	{
		base.Localize ();
		_prevText = label.text;
	}
    #region 속성
    /// <summary>
    /// 값을 설정하면 Localize원리 Operation 한다.
    /// </summary>
    public string text
    {
        get
        {
            _LoadLabel();
            return label.text;
        }
        set
        {
            // Null or empty values are ignored.
            if (!string.IsNullOrEmpty(value))
            {
                _LoadLabel();
                _text = value;
                label.text = _text;
                Localize();
            }
        }
    }
    /// <summary>
    /// 값을 Operation하지 않는다 대신 정확한 value가 필요하다.
    /// </summary>
    public string textonly
    {
        get
        {
            _LoadLabel();
            return label.text;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                _LoadLabel();
                _text = value;
                label.text = _text;
            }
        }
    }
    #endregion

    #region 기본기능
    /// <summary>
    /// Fetches the UILabel on this object lazily when label is not set yet.
    /// </summary>
    void _LoadLabel()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
    }
    #endregion

}
