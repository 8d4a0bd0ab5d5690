/*
 * UI mesh effect that recolours a graphic's vertices with a vertical gradient, from BottomColor at
 * its lowest vertex to TopColor at its highest. ModifyMesh pulls the triangle stream,
 * ApplyGradient finds the height range and colours each vertex, and the stream is written back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Simple Gradient modifier.
    /// Attach this to any graphic objects to get it's color gradiented by the specified direction.
    /// </summary>
    [AddComponentMenu("自定义/UI/渐变色")]
    public class Gradient : BaseMeshEffect
    {
        public Color32 TopColor = Color.white;
        public Color32 BottomColor = Color.black;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            var vertexList = new List<UIVertex>();
            vh.GetUIVertexStream(vertexList);

            var vertexCount = vertexList.Count;
            ApplyGradient(vertexList, 0, vertexCount);

            vh.Clear();
            vh.AddUIVertexTriangleStream(vertexList);
        }

        private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
        {
            if (end <= start)
            {
                return;
            }

            // Both bounds start from vertexList[0], which is the first scanned vertex because
            // ModifyMesh passes start 0.
            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            for (int i = start; i < end; ++i)
            {
                float y = vertexList[i].position.y;
                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            float uiElementHeight = topY - bottomY;

            for (int i = start; i < end; ++i)
            {
                UIVertex uiVertex = vertexList[i];
                // 这种方式不使用原色
                uiVertex.color = Color32.Lerp(BottomColor, TopColor, (uiVertex.position.y - bottomY) / uiElementHeight);
                vertexList[i] = uiVertex;
            }
        }
    }
}
