/*
 * UI Graphic that builds an empty mesh and skips material and vertex rebuilds, so it draws
 * nothing.
 */
using UnityEngine;

public class NonDrawingGraphic : UnityEngine.UI.Graphic
{
    public override void SetMaterialDirty() { return; }
    public override void SetVerticesDirty()
    {
    }

    protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh)
    { vh.Clear(); }
}
