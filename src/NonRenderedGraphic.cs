/*
 * A UI Graphic that draws nothing: it emits an empty mesh and ignores requests to rebuild its
 * material or vertices.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonRenderedGraphic : Graphic
{
    public override void SetMaterialDirty() { return; }
    public override void SetVerticesDirty() { return; }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
