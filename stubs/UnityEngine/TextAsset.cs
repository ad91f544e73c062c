// Stand-in of the Unity engine: TextAsset, a text file loaded through Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string m_Text = "";

		public string text { get { return m_Text; } }

		internal static TextAsset FromBytes(string name, byte[] data)
		{
			TextAsset t = new TextAsset();
			t.name = name;
			string s = new UTF8Encoding(false).GetString(data);
			t.m_Text = s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			return t;
		}

		public override string ToString()
		{
			return m_Text;
		}
	}
}
