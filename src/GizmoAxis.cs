/*
 * Switches the renderer's shared material between the normal and highlight materials as selected
 * changes; Start applies the normal one first.
 */
using UnityEngine;

public class GizmoAxis : MonoBehaviour {		
	public Material normalMaterial;
	public Material hilightMaterial;
	private bool _selected = false;

	private void Start () {
		selected = false;
	}
	
	private void Update () {
	}
	
	public bool selected {
		set {
			_selected = value;
			if (!_selected) {
				renderer.sharedMaterial = normalMaterial;
			} else {
				renderer.sharedMaterial = hilightMaterial;
			}
		}
		get {
			return _selected;
		}
	}
}
