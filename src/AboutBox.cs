/*
 * Builds an about dialog on the DialogBox window: a fixed 400 by 400 size, an 80-pixel image box,
 * a text block beside it, and a scrolling release note filling the rest.
 */
using UnityEngine;

public class AboutBox : DialogBox {
	public string productName = "Product Name";
	public string companyName = "Company Name";
	public string version = "1.0.0";
	public Texture image;
	public TextAsset releaseNote;
	private Vector2 _scrollPos;
	
	protected override void OnInitialized() {
		// The title is built once, when DialogBox.Awake calls this, so later changes to
		// productName don't reach it.
		windowTitle = "About " + productName;
		// Set window size.
		windowSize = new Vector2(400, 400);
	}

	protected override void OnGUIProcess(Rect rectClient) {
		// Application icon.
		Rect rectArea = new Rect(rectClient.x, rectClient.y, 80, 80);
		GUI.Box(rectArea, image);

		// Product name, version, company, copyright.
		Rect rectInfo = new Rect(rectArea.x + rectArea.width + 5, rectClient.y + 5, rectClient.width - rectArea.width - 5, rectArea.height);
		GUILayout.BeginArea(rectInfo);
		string strNote = productName + "\nVersion " + version + "\n" + companyName + "\nAll right reserved.";
		GUILayout.Label(strNote);
		GUILayout.EndArea();

		// Release note.
		Rect rectNote = new Rect(rectClient.x, rectArea.y + rectArea.height + 5, rectClient.width, rectClient.height - rectArea.height - 5);
		GUI.Box(rectNote, string.Empty);
		GUILayout.BeginArea(rectNote);
		// The offset is kept in a field so the scroll position survives between OnGUI passes.
		_scrollPos = GUILayout.BeginScrollView(_scrollPos);
		GUILayout.Label(releaseNote.text);
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

	protected override void OnOK() {
	}

	public override void Show() {
		base.Show();
	}
}
