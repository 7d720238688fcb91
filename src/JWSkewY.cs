/*
 * A mesh effect for UI graphics that replaces each vertex's y with the y that
 * ZENNEMEXUtils.roatatX_Y_byAngle returns for that vertex's x, y and skewY, keeping x and z unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class JWSkewY : BaseMeshEffect
{
    public float skewY;
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        UIVertex vertex = new UIVertex();

        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            Vector2 rotated = ZENNEMEXUtils.roatatX_Y_byAngle(vertex.position.x, vertex.position.y, skewY);
            vertex.position = new Vector3(vertex.position.x, rotated.y, vertex.position.z);
            vh.SetUIVertex(vertex, i);
        }
    }
}
