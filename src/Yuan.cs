/*
 * Draws, during the editor's gizmo pass, a circle of m_Radius in the local XZ plane of m_Transform
 * as line segments spaced m_Theta radians apart.
 */
using UnityEngine;
/**
 * 在几何学中，一个圆周是一个圆的边界。
 * 圆周是与圆形中心的固定距离。那就是， 周长是大小和 同体积的数量相交于一个元素”公分母“。1的维度是一个长度 ，作为一个整体，通过这种方式，对半径或直径（长到宽的比例）。
 * 通常情况下，两者都直接或间接地用于计算一组圆---与圆 ；在公元前通过第一个四分之一世纪，保存着 阿尔基米德拿出了第一个经过深思熟虑的之间的基本关系。
 * 这个比率通常被称为Pi（π）的，可可用于任何设计可以想象的几何直径; 或者半径; 和圆周：
 * @链接地址 http://zh.wikipedia.org/wiki/%E5%91%A8%E9%95%BF
 */
public class Yuan : MonoBehaviour
{
	public Transform m_Transform;
	public float m_Radius = 1.0f;       // 半径
	public float m_Theta = 0.1f;        // theta 值作为迭代 maxParameter 的圆表示, 和颜色
	public Color m_Color = Color.green;        // #ColorGreen 
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnDrawGizmos()
	{
		if (m_Transform == null)
		{
			return;
		}
		
		// Flooring the step keeps a zero or negative m_Theta from looping forever; the floored
		// value is written back to the field.
		if (m_Theta < 0.0001f)
		{
			m_Theta = 0.0001f;
		}
		
		Matrix4x4 defaultMatrix = Gizmos.matrix;
		Gizmos.matrix = m_Transform.localToWorldMatrix;
		
		
		Color defaultColor = Gizmos.color;
		Gizmos.color = m_Color;
		
		Vector3 beginPoint = Vector3.zero;
		Vector3 firstPoint = Vector3.zero;
		
		
		for (float theta = 0; theta < 2 * Mathf.PI; theta += m_Theta)
		{
			float x = m_Radius * Mathf.Cos(theta);
			float y = m_Radius * Mathf.Sin(theta);
			Vector3 endPoint = new Vector3(x, 0, y);
			if (theta == 0)
			{
				firstPoint = endPoint;
			}
			else
			{
				Gizmos.DrawLine(beginPoint, endPoint);
			}
			beginPoint = endPoint;
			
		}
		
		// Closes the ring from the last point to the first. With step 0.1 there are about 63
		// points and 63 segments in all.
		Gizmos.DrawLine(firstPoint, beginPoint);
		
		Gizmos.color = defaultColor;
		Gizmos.matrix = defaultMatrix;
	}
}
