// Plug-in stand-in: NGUI's controls (UIButtonColor, UIButton, UIProgressBar, UIPopupList, UIGrid).
// They hold their values; UIGrid.Reposition lays its active children out in one row or column.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	public State state { get; set; }

	public void SetState(State state, bool instant)
	{
		this.state = state;
	}
}

public class UIButton : UIButtonColor
{
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value { get; set; }
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Active children go one cell apart: rightward for Horizontal, downward for Vertical.
	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
			i++;
		}
	}
}
