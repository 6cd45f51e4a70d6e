// Engine stand-in: UnityEngine.UI mesh effects (VertexHelper, BaseMeshEffect; UIVertex is the core's).
// VertexHelper holds real vertices, so an effect's ModifyMesh can be run and its output read.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		private readonly List<UIVertex> m_Verts = new List<UIVertex>();

		public int currentVertCount
		{
			get { return m_Verts.Count; }
		}

		public void AddVert(UIVertex v)
		{
			m_Verts.Add(v);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = m_Verts[i];
		}

		public void SetUIVertex(UIVertex vertex, int i)
		{
			m_Verts[i] = vertex;
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}
}
