/*
 * Draws a ground grid and a red origin marker with GL after its camera renders, so the component
 * belongs on a camera. Lines span sizeSurface at sizeUnitGrid spacing, at the height bottomOfGrid,
 * which BottomOfGrid sets to the lowest world-space vertex of targetOfGrid. SetGridInterval and
 * SetGridColor turn option strings, like those in Interval and GridColor, into spacing and colour.
 */
using UnityEngine;

public class ViewGrid : MonoBehaviour 
{
	public Vector3 originOffset = new Vector3(0f,0f,0f); //center of ground plane
	public Color lineColor = new Color(0.2f, 0.2f, 0.2f, 0.4f);
	public Vector2 sizeSurface = new Vector2(300f, 300f);
	public Vector2 sizeUnitGrid = new Vector2(5f, 5f); //interval

	public float bottomOfGrid;
	public GameObject targetOfGrid;
	
	public static string[] GridColor = new string[] { "black", "white", "yellow", "red", "blue" };
	public static string[] Interval = new string[] { "3mm", "6mm", "12mm" };

	void Start(){
	}

	void Update() {
	}
	
	void OnPostRender()
	{
		Common.GetLineMaterial().SetPass(0);
		GL.Color(lineColor);
		GL.Begin(GL.LINES);

		Vector3 upperLimit = new Vector3(sizeSurface.x/2, 0f, sizeSurface.y/2);
		Vector3 lowerLimit = new Vector3(-sizeSurface.x/2, 0f, -sizeSurface.y/2);
		// x starts at 0, and the lines step outward from there both ways, so one always passes
		// through the centre: a width of 300 with spacing 5 gives 31 lines from 0 to 150 and 30
		// lines from -5 to -150.
		Vector3 vec = Vector3.zero;
		vec.y = bottomOfGrid;

		//(width /2 - left or right ~ width /2 - up or down)
		while(vec.x <= upperLimit.x)
		{
			vec.z = lowerLimit.z;
			GL.Vertex(vec);
			vec.z = upperLimit.z;
			GL.Vertex(vec);
			// The spacing must be positive for these loops to end.
			vec.x += sizeUnitGrid.x;
		}
		
		vec.x = -sizeUnitGrid.x;
		while(vec.x >= lowerLimit.x)
		{
			vec.z = lowerLimit.z;
			GL.Vertex(vec);
			vec.z = upperLimit.z;
			GL.Vertex(vec);
			vec.x -= sizeUnitGrid.x;
		}
		
		//(width /2 - left or right ~ width /2 - up or down)
		vec.z = 0f; // start from 0
		while(vec.z <= upperLimit.z)
		{
			vec.x = lowerLimit.x;
			GL.Vertex(vec);
			vec.x = upperLimit.x;
			GL.Vertex(vec);
			vec.z += sizeUnitGrid.y;
		}

		vec.z = -sizeUnitGrid.y;
		while(vec.z >= lowerLimit.z)
		{
			vec.x = lowerLimit.x;
			GL.Vertex(vec);
			vec.x = upperLimit.x;
			GL.Vertex(vec);
			vec.z -= sizeUnitGrid.y;
		}
		
		GL.End();

		GL.Color(Color.red);
		// A 2-by-2 square around originOffset; the grid itself stays centred on the world origin.
		GL.Begin(GL.QUADS);
		GL.Vertex3(originOffset.x + 1, originOffset.y, originOffset.z + 1);
		GL.Vertex3(originOffset.x + 1, originOffset.y, originOffset.z - 1);
		GL.Vertex3(originOffset.x - 1, originOffset.y, originOffset.z - 1);
		GL.Vertex3(originOffset.x - 1, originOffset.y, originOffset.z + 1);

		GL.End();
	}

	#region function
	public void BottomOfGrid()
	{
		bottomOfGrid = 0.0f;
		// Without a target, the grid height stays at 0.
		if(targetOfGrid == null) return;

		// Starts at the target's own height, so the result never lies above the target's position.
		float minY = targetOfGrid.transform.position.y;
		
		MeshFilter[] meshFilters = targetOfGrid.GetComponentsInChildren<MeshFilter>();
		foreach(MeshFilter mf in meshFilters)
		{
			Vector3[] meshVertices = mf.mesh.vertices;
			foreach(Vector3 pt in meshVertices) 
			{
				Vector3 ptGlobal = mf.transform.TransformPoint(pt);
				if(minY > ptGlobal.y) minY = ptGlobal.y;
			}
		}
		
		// The minimum is already in world space.
		bottomOfGrid = minY;	
	}

	public void SetGridInterval(string a_interval)
	{
		// "6mm" becomes a spacing of 6 units; text that does not parse leaves the spacing
		// unchanged.
		string strInterval = System.Text.RegularExpressions.Regex.Replace(a_interval, "mm", string.Empty);
		float nInterval;
		bool isRet = float.TryParse(strInterval, out nInterval);
		if(!isRet) return;

		sizeUnitGrid.x = nInterval;
		sizeUnitGrid.y = nInterval;
	}

	public void SetGridColor(string a_color)
	{
		for(int i = 0; i<GridColor.Length; i++) {
			if(a_color.Equals(GridColor[i])) { 
				// Matching is case-sensitive. "yellow" is index 2 and gives the key grid02, and an
				// unknown name keeps the current colour.
				string key = "grid" + i.ToString("00");
				
				lineColor = ColorLibrary.Instance.Find(key);
				Debug.Log("key : " + key);
			}
		}
	}

	#endregion
}
