/*
 * Recolours every vertex of the attached Text mesh with a vertical two-colour gradient. ModifyMesh
 * copies the vertices out, finds the highest and lowest y, maps each vertex's height to a 0–1
 * fraction and asks CenterColor for the colour at that fraction, using the top, bottom and center
 * settings.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;


[AddComponentMenu("UI/Effects/TextGradient")]
[RequireComponent(typeof(Text))]
public class Gradient : BaseMeshEffect
{
   [SerializeField]
   public Color32 topColor = Color.white;
   [SerializeField]
   public Color32 bottomColor = Color.black;
   /// <summary>
   /// Fraction of the height where the midpoint colour sits; exactly 0 or 1 paints the whole mesh
   /// in the bottom or top colour.
   /// </summary>
   [Range(0f, 1f)]
   public float center = 0.5f;

   public override void ModifyMesh(VertexHelper vh)
   {
      if(!IsActive())
      {
         return;
      }

      int count = vh.currentVertCount;

      if(count == 0)
      {
         return;
      }

      List<UIVertex> vertList = new List<UIVertex>();
      for (int i = 0; i < count; ++i)
      {
         UIVertex vertex = new UIVertex();
         vh.PopulateUIVertex(ref vertex, i);
         vertList.Add(vertex);
      }

      float topY = vertList[0].position.y;
      float bottomY = vertList[0].position.y;

      for(int i = 0; i < count; ++i)
      {
         float y = vertList[i].position.y;
         if(y > topY)
         {
            topY = y;
         }
         else if(y < bottomY)
         {
            bottomY = y;
         }
      }

      // Clamping to float.Epsilon keeps the division below finite when every vertex shares one y,
      // so every fraction becomes 0.
      float height = Mathf.Max(topY - bottomY, float.Epsilon);

      for(int i = 0; i < count; ++i)
      {
         UIVertex vertex = vertList[i];
         Color32 vertexColor = CenterColor(bottomColor,topColor,(vertex.position.y - bottomY) / height);
         vertex.color = vertexColor;
         vh.SetUIVertex(vertex, i);
      }
   }

   private Color32 CenterColor(Color32 bc, Color32 tc, float time)
   {
      if(center == 0f)
      {
         return bc;
      }

      if(center == 1f)
      {
         return tc;
      }

      // The midpoint colour is always the half-way blend, whatever center is; e.g. center 0.25 and
      // time 0.125 gives Lerp(bottom, mid, 0.5).
      Color32 centerColor = Color32.Lerp(bottomColor, topColor, 0.5f);
      Color32 color = tc;
      if(time < center)
      {
         color = Color32.Lerp(bottomColor, centerColor, time/center);
      }
      else
      {
         color = Color32.Lerp(centerColor, topColor, (time - center)/(1 - center));
      }

      return color;
   }
}
