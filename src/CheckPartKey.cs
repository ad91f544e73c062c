/*
 * Runs in edit mode: ticking refreshAssets makes the next Update clear it and load every TextAsset
 * under path/category. Each file whose key, read through PartDataHelper, differs from its asset
 * name is logged, and the count of files checked is logged at the end.
 */
using UnityEngine;
using System.Xml;

[ExecuteInEditMode]
public class CheckPartKey : MonoBehaviour {
	public bool refreshAssets = false;
	public string path = "XML";
	public string[] categories = {"Part", "Cable", "Fixer"};

	void Update () {
		if (refreshAssets) {
			refreshAssets = false;
			CheckPath();
		}
	}

	void CheckPath() {
		int count = 0;
		Debug.Log("   ---   Start Check between XML and key   ---");
		foreach (string category in categories) {
			Object[] objs = Resources.LoadAll(path + "/" + category, typeof(TextAsset));
			foreach (TextAsset item in objs) {
				count++;
				XmlDocument doc = PartDataHelper.LoadXml(item);
				string key = PartDataHelper.LoadKey(doc);
				if (!key.Equals(item.name)) {
					Debug.Log("The Key is not same to File name : " + key);
				}
			}
		}
		Debug.Log("   ---   Finish Check between XML and key : " + count + "   ---");
	}
}
