/*
 * Recolours a UI element's vertices along a colour gradient, either vertically or horizontally.
 * ModifyMesh first scans the triangulated vertex stream for the lowest and highest coordinate on
 * the chosen axis. It then maps each real vertex to a position between 0 and 1 across that span,
 * shifts it by Offset and samples the gradient there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Attach to UI element(Text, Image) to add Gradient effect, working at vertical or horizontal direction.
/// </summary>
namespace ExtraFoundation.Components
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class UIGradient : BaseMeshEffect
    {
        public enum Type
        {
            Vertical,
            Horizontal
        }

        /// <summary>
        /// 渐变方向
        /// </summary>
        public Type GradientType = Type.Vertical;

        /// <summary>
        /// 渐变偏移，从左至右或从上至下，取值从-1到1
        /// </summary>
        [Range(-1f, 1f)]
        public float Offset = 0;

        /// <summary>
        /// 渐变使用的颜色
        /// </summary>
        public Gradient gradient = null;

        /// <summary>
        /// Reused on every mesh rebuild and cleared first, so no list is allocated per rebuild.
        /// </summary>
        List<UIVertex> vertexList = new List<UIVertex>();

        public override void ModifyMesh(VertexHelper helper)
        {
            // Inactive components and empty meshes keep their colours untouched.
            if (!IsActive() || helper.currentVertCount == 0)
            {
                return;
            }

            vertexList.Clear();
            helper.GetUIVertexStream(vertexList);

            int nodeCount = vertexList.Count;

            switch (GradientType)
            {
                case Type.Vertical:
                    // The scan starts from vertex 0 and walks the rest backwards; the order does
                    // not affect a minimum and maximum.
                    float d_min_position = vertexList[0].position.y;
                    float d_max_position = vertexList[0].position.y;
                    float d_current_point = 0;

                    //遍历寻找顶部与底部，坐标系以左下为(0,0)。
                    for (int i = nodeCount - 1; i >= 1; i--)
                    {
                        d_current_point = vertexList[i].position.y;

                        if (d_current_point > d_max_position)
                        {
                            d_max_position = d_current_point;
                        }
                        else if (d_current_point < d_min_position)
                        {
                            d_min_position = d_current_point;
                        }
                    }

                    // Stored as a reciprocal so that each vertex needs a multiply rather than a
                    // divide.
                    float d_height = 1f / (d_max_position - d_min_position);
                    UIVertex m_vetex = new UIVertex();

                    // The stream holds triangle vertices with repeats, so colours are written by
                    // index over the helper's own vertices instead.
                    for (int i = 0; i < helper.currentVertCount; i++)
                    {
                        helper.PopulateUIVertex(ref m_vetex, i);

                        // Example: with bottom 0, top 100, a vertex at y 50 and Offset 0.2, the
                        // gradient is sampled at 0.5 - 0.2 = 0.3. A positive Offset moves every
                        // vertex toward the gradient's start.
                        m_vetex.color = gradient.Evaluate((m_vetex.position.y - d_min_position) * d_height - Offset);

                        helper.SetUIVertex(m_vetex, i);
                    }
                    break;
                case Type.Horizontal:
                    float x_min_position = vertexList[0].position.x;
                    float x_max_position = vertexList[0].position.x;
                    float x_current_point = 0;

                    //遍历寻找左边与右边
                    for (int i = nodeCount - 1; i >= 1; i--)
                    {
                        x_current_point = vertexList[i].position.x;

                        if (x_current_point > x_max_position)
                        {
                            x_max_position = x_current_point;
                        }
                        else if (x_current_point < x_min_position)
                        {
                            x_min_position = x_current_point;
                        }
                    }

                    float x_width = 1f / (x_max_position - x_min_position);
                    UIVertex x_vetex = new UIVertex();

                    for (int i = 0; i < helper.currentVertCount; i++)
                    {
                        helper.PopulateUIVertex(ref x_vetex, i);

                        // Same mapping on x, where the left edge samples the gradient start before
                        // the offset is applied.
                        x_vetex.color = gradient.Evaluate((x_vetex.position.x - x_min_position) * x_width - Offset);

                        helper.SetUIVertex(x_vetex, i);
                    }
                    break;
            }
        }
    }
}
