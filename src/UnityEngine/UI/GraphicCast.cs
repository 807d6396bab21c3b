/*
 * An invisible UI Graphic: it clears its own mesh but still takes raycasts.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class GraphicCast : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper v)
        {
            base.OnPopulateMesh(v);
            v.Clear();
        }
    }
}
