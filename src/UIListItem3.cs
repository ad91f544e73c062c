using UnityEngine;

public class UIListItem3 : UIItemBase
{

	[SerializeField]
	protected UIWidget[] _attributes;

	public string defaultText = "-";
	
	public override int ItemIndex
	{
		get
        {
            return ItemID;
        }
	}
	
	protected override void OnAwake ()
	{
		base.OnAwake ();	
		
		// One attribute slot per assigned widget, so data and widgets line up by index.
		InitData(new DataListItem(_attributes.Length));
	}
	
	public override void SetData(DataListItem data)
	{
		base.SetData(data);
		
		for( int i=0; i<_attributes.Length; ++i)
		{
			// A null attribute shows defaultText on labels and clears textures.
			if( _data.attributes[i] == null )
			{
				if( _attributes[i] is UILabel )
				{
					((UILabel)_attributes[i]).text = defaultText;
				}
				else if( _attributes[i] is UITexture )
				{
					// Destroy상태일 때 null Exception이 발생하야 예외처리
					if( transform.parent != null )
					((UITexture)_attributes[i]).mainTexture = null;
				}
			}
			else
			{
				if( _attributes[i] is UILabel )
				{
					((UILabel)_attributes[i]).text = _data.attributes[i].ToString();
				}
				else if( _attributes[i] is UITexture )
				{
					// Destroy상태일 때 null Exception이 발생하야 예외처리
					if( transform.parent != null )
					((UITexture)_attributes[i]).mainTexture = (Texture)_data.attributes[i];
				}
			}
		}
	}
	
	public override void SetData(int attributeIndex, object attributeData)
	{
		base.SetData(attributeIndex, attributeData);
		
		if( _data.attributes[attributeIndex] == null )
		{
			if( _attributes[attributeIndex] is UILabel )
			{
				((UILabel)_attributes[attributeIndex]).text = defaultText;
			}
			else if( _attributes[attributeIndex] is UITexture )
			{
				// Destroy상태일 때 null Exception이 발생하야 예외처리
				if( transform.parent != null )
				((UITexture)_attributes[attributeIndex]).mainTexture = null;
			}
		}
		else
		{
			
            // LogManager에서 Logger의 기본 속성의 개수는 2 개인데, 3개의 _attributes에 대한 셋팅을 하고 있어서 예외가 발생한다.
			// 여기서는 임시 방편으로 데이터가 있지만 _attributes의 길이가 attributeIndex 보다 작으면 return 하도록 처리한다.
			if( _attributes.Length <= attributeIndex )
			{
				return;
			}

			if( _attributes[attributeIndex] is UILabel )
			{
				((UILabel)_attributes[attributeIndex]).text = _data.attributes[attributeIndex].ToString();
			}
			else if( _attributes[attributeIndex] is UITexture )
			{
				// Destroy상태일 때 null Exception이 발생하야 예외처리
				if( transform.parent != null )
				((UITexture)_attributes[attributeIndex]).mainTexture = (Texture)_data.attributes[attributeIndex];
			}
		}
	}
	
	public UIWidget GetRowWidget(int idx)
	{
		return _attributes[idx];
	}
	
}
