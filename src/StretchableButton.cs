/*
 * Resizes a button's sliced background to fit its caption, so 120 units of text plus the 50
 * padding gives 170, then refits the UI item's collider.
 */
using UnityEngine;

public class StretchableButton : MonoBehaviour {
	public GameObject Content;
	public tk2dSlicedSprite Background;
	public tk2dTextMesh Text;
	public float _extraOffsetWidth = 50f;
	
	public void SetText(string text) {
		Text.text = text;
		Text.Commit();
		
		Fit();
	}
	
	void Fit() {
		Bounds contentBounds = Utils.GetRendererBoundsInChildren(Text.transform, Text.transform);
		
		Vector2 dims = Background.dimensions;
		dims.x = contentBounds.size.x + _extraOffsetWidth;
		Background.dimensions = dims;
		
		Utils.FixColliderBounds(GetComponent<tk2dUIItem>());
	}
}
