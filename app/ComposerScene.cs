using UnityEngine;

/// <summary>
/// The composer screen as its scene held it: the main camera carrying ComposerGUI, its three
/// browsers and the orbit control (ComposerGUI finds them beside itself).
/// </summary>
public static class ComposerScene
{
	public static GameObject Build()
	{
		GameObject root = new GameObject("Composer");
		root.SetActive(false);

		GameObject cameraGo = SceneKit.Node(root, "Main Camera");
		cameraGo.tag = "MainCamera";
		cameraGo.transform.position = new Vector3(0f, 0f, -200f);
		Camera camera = cameraGo.AddComponent<Camera>();
		camera.nearClipPlane = 1f;
		camera.farClipPlane = 5000f;
		cameraGo.AddComponent<OrbitControl>();
		cameraGo.AddComponent<PartBrowser>();
		cameraGo.AddComponent<FixerBrowser>();
		cameraGo.AddComponent<CableBrowser>();
		cameraGo.AddComponent<ComposerGUI>();

		root.SetActive(true);
		return root;
	}
}
