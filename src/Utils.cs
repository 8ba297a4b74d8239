using UnityEngine;

/// <summary>
/// Small helpers shared by the menus: number formatting, internet checks and bounds fitting.
/// </summary>
public static class Utils {
	
	// Inserts thousands separators, for example "1234567" -> "1,234,567".
	public static string AddDividers(string number) {
		string result = number;
		for (int i = number.Length - 3; i > 0; i -= 3) {
			result = result.Insert(i, ",");
		}
		return result;
	}
	
	public static bool HasInternet() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	
	// Without internet, tells the player so in a message box.
	public static bool CheckInternet() {
		if (HasInternet()) {
			return true;
		}
		
		LanguageManager lm = LanguageManager.getInstance();
		MessageBox messageBox = MessageBox.Create(lm.getText("no_internet"));
		messageBox.AddButton(lm.getText("ok"), null);
		messageBox.Show();
		return false;
	}
	
	// Bounds of all renderers under transform, in root's local space.
	public static Bounds GetRendererBoundsInChildren(Transform root, Transform transform) {
		Bounds bounds = new Bounds();
		bool first = true;
		
		foreach (Renderer renderer in transform.GetComponentsInChildren<Renderer>()) {
			Vector3 min = root.InverseTransformPoint(renderer.bounds.min);
			Vector3 max = root.InverseTransformPoint(renderer.bounds.max);
			
			if (first) {
				bounds = new Bounds(min, Vector3.zero);
				first = false;
			}
			bounds.Encapsulate(min);
			bounds.Encapsulate(max);
		}
		
		return bounds;
	}
	
	public static void FixColliderBounds(tk2dUIItem item) {
		Bounds bounds = GetRendererBoundsInChildren(item.transform, item.transform);
		BoxCollider box = item.GetComponent<BoxCollider>();
		box.center = bounds.center;
		box.size = bounds.size;
	}
}
