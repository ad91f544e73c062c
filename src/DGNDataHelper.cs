/*
 * Same per-category loader as DGNCategoryDataHelper, run in edit mode when refreshAssets is
 * ticked, but it uses its own nested data types, sizes dgnData to Category in OnAwake and creates
 * any slot that is missing. Each category's TextAssets under Resources at path/category are parsed
 * for a name and a Base64 thumbnail, and GetImage finds the thumbnail by that name.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
[ExecuteInEditMode]
	public class DGNDataHelper : SingletonBase<DGNDataHelper>
	{
		public bool refreshAssets = false;

		public DGNData[] dgnData;
		public string path = @"XML/Robot";
		public string[] Category = new string[]{"OLLO", "STEM", "BIOLOID", "IDEAS"};

		protected override void OnAwake()
		{
				base.OnAwake();
				// One slot per category, keeping the serialized slots. The refresh loop indexes this
				// array by category, so both lengths must match.
				Array.Resize(ref dgnData, Category.Length);
		}

		protected override void OnStart()
		{
				base.OnStart();
		}

		protected override void OnUpdate()
		{
				base.OnUpdate();

				if( refreshAssets )
				{
						refreshAssets = false;

						if( Category.Length > 0 )
						{
								for( int i = 0 ; i < Category.Length ; ++i )
								{
										UnityEngine.Object[] assets = Resources.LoadAll( path + @"/" + Category[i], typeof(TextAsset) );
										DGNData data = dgnData[i];
										// Slots added by Array.Resize are null, so they are
										// created here before use.
										if( data == null )
												data = dgnData[i] = new DGNData();
										data.category = Category[i];
										// This slot's previous units are discarded on every
										// refresh.
										data.unit = new DGNDataUnit[ assets.Length ];
										for( int j = 0 ; j < assets.Length ; ++j )
										{
												data.unit[j] = new DGNDataUnit();
												data.unit[j].asset = (TextAsset)assets[j];

												XmlDocument xd = LoadXml( data.unit[j].asset );
												data.unit[j].name = LoadName( xd );
												data.unit[j].texture = LoadImage( xd );


										}
										
								}
						}
				}
		}

		/// <summary>
		/// Returns null and logs when parsing fails; LoadName then needs a parsed document with an
		/// /Robot/General element that has a name attribute.
		/// </summary>
		public static XmlDocument LoadXml( TextAsset asset )
		{
				if( asset == null )
						return null;

				XmlDocument xmldoc = new XmlDocument();
				try
				{
					var stringReader = new StringReader(asset.text);
						xmldoc.Load( XmlReader.Create(stringReader));
						return xmldoc;
				}
				catch( System.Exception ex )
				{
						Debug.Log( ex.Message );
				}
				return null;
		}

		public static string LoadName( XmlDocument xmldoc )
		{
				XmlElement xml_name = (XmlElement)xmldoc.SelectSingleNode( "/Robot/General" );
				return xml_name.Attributes["name"].Value;
		}

		public static Texture2D LoadImage( XmlDocument xmldoc )
		{
				XmlElement xml_image = (XmlElement)xmldoc.SelectSingleNode("/Robot/General/Image");
				if (xml_image != null && xml_image.InnerXml != null)
				{
						// The 160x160 size is replaced by the decoded image's size.
						Texture2D targetTexture = new Texture2D(160, 160, TextureFormat.ARGB32, false);
						targetTexture.LoadImage(System.Convert.FromBase64String(xml_image.InnerXml));
						return targetTexture;
				}
				return null;
		}

		/// <summary>
		/// The first matching name wins; every slot needs a unit array, as filled by a refresh.
		/// </summary>
		public Texture2D GetImage(string key)
		{
				foreach(DGNData data in dgnData)
				{
					foreach(DGNDataUnit unit in data.unit)
					{
							if(key.Equals(unit.name))
							{
									return unit.texture;
							}
					}
				}
				return null;
		}

		/// <summary>
		/// Inside this class these names resolve to the nested types, not to the top-level DGNData
		/// and DGNDataUnit, so the two helpers' data are not interchangeable; this DGNData has no
		/// image field.
		/// </summary>
		[System.Serializable]
		public class DGNData
		{
				public string category;
				public DGNDataUnit[] unit;
		}

		[System.Serializable]
		public class DGNDataUnit
		{
				public string name;
				public TextAsset asset;
				public Texture2D texture;
		}
}
