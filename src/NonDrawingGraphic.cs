using UnityEngine;
using UnityEngine.UI;

public class NonDrawingGraphic : Graphic {

	public override void SetMaterialDirty() {
		// Do nothing
		// Make sure there is no way in hell that the material is ever rebuilt
	}
	public override void SetVerticesDirty() {
		// Do nothing!
		// Make sure the vertices are never rebuilt
	}

	protected override void OnPopulateMesh (VertexHelper vh) {
		vh.Clear ();
	}
}
