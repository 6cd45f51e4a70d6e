/*
 * Turns pointer presses and drags on a UI element into a joystick vector plus press, hold,
 * move-start and move-end events. The EventSystem callbacks only record state. A press stores the
 * touch point and, for Skill joysticks, starts holding; a Move joystick first jumps under the
 * finger and starts holding on its first drag. While holding, Update recomputes the axis every
 * frame from the latest touch point and raises the hold events, so listeners read JoystickAxis
 * there. Release centres the thumb, dims the background and ends holding. Static events fire for
 * every instance, while the per-instance delegates fire only for this joystick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class Joystick : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IBeginDragHandler,IDragHandler,IEndDragHandler 
{
    //摇杆类型
    public EnumJoystickType joystickType;
    //UI 那边看是否需要
    public JoystickEventHandler OnSkillJoystickHolding;
    public JoystickEventHandler OnSkillJoystickPress;
    public JoystickEventHandler OnSkillJoystickMoveStart;
    public JoystickEventHandler OnSkillJoystickMoveEnd;
    public bool isDisable;//是否不可操纵摇杆
    /// <summary>
    /// Set on press for Skill joysticks and on drag start for Move joysticks; while it is true,
    /// Update keeps recomputing the axis.
    /// </summary>
    private bool isHolding;//手指是否在摇杆上
    public RectTransform joystickImage;
    public GameObject joystickOBJ;
    public Image background;//摇杆背景
    public Image thumbIcon;//摇杆图片
    public Image dir;//方向图片
    public bool isLimitInCircle = true;//是否限制触控在圆圈内
    public int radius = 100;//摇杆半径 UI 那边看是否需要
    ////技能图标渐变透明值 UI 那边看是否需要
    private float minAlpha = 0.3f;
    /// <summary>
    /// The thumb offset divided by radius, so each component lies in -1..1 and the length is at
    /// most 1 while isLimitInCircle is true. It is not reset on release, so it keeps the last
    /// value.
    /// </summary>
    public Vector2 joystickAxis = Vector2.zero;//操纵杆的拖动向量
    /// <summary>
    /// The axis from the previous hold frame, copied just before each recompute.
    /// </summary>
    private Vector2 lastJoystickAxis = Vector2.zero;
    private Vector2 currentTouchPos;//玩家当前触摸屏幕点
    //当前正处于拖动事件中
    private bool isStartDrag;
    /// <summary>
    /// The camera from the first press, reused for every later screen-to-local conversion.
    /// </summary>
    private Camera _camera;

    public delegate void JoystickEventHandler(Joystick joystick);
    /// <summary>
    /// Any joystick raises these static events, so listeners tell instances apart by the joystick
    /// passed in.
    /// </summary>
    public static event JoystickEventHandler OnJoystickHolding;
    public static event JoystickEventHandler OnJoystickMoveStart;
    public static event JoystickEventHandler OnJoystickMoveEnd;
    public static event JoystickEventHandler OnJoystickPress;
    //获取摇杆操纵向量
    public Vector2 JoystickAxis
    {
        get { return joystickAxis; }
    }
    //返回摇杆上一次操纵方向
    public Vector2 LastJoystickAxis
    {
        get { return lastJoystickAxis; }
    }
    //获取手指是否在摇杆上
    public bool IsHolding
    {
        get { return isHolding; }
    }
    //初始化
    void Awake()
    {
        background.transform.localPosition = Vector3.zero;
        thumbIcon.transform.localPosition = Vector3.zero;
        thumbIcon.gameObject.SetActive(false);
        SetJoystickSize(radius);
        if (joystickType == EnumJoystickType.Skill)
        {
            // Skill backgrounds rest almost invisible; other types rest at 0.3 alpha, which is
            // also the level a release fades back to.
            minAlpha = 0.01f;
        }
        else
        {
            minAlpha = 0.3f;
        }
        SetLighting(minAlpha);
    }
    public Vector2 GetCurrentTouchPos()
    {
        return currentTouchPos;
    }
    //更新手指按住摇杆移动操作，如果摇杆不可操纵，直接返回
    void Update()
    {
        if (isDisable)
        {
            return;
        }
        // Holding is the only gate. The axis follows currentTouchPos, which OnDrag refreshes, so a
        // still finger keeps producing the same axis every frame.
        if (IsHolding)
        {
            CalculateJoystickAxis(this.currentTouchPos);
            if (OnJoystickHolding != null)
            {
                OnJoystickHolding(this);
            }
            if (OnSkillJoystickHolding != null)
            {
                OnSkillJoystickHolding(this);
            }
        }
    }

	public void OnPointerDown(PointerEventData eventData)
	{
		// Cached once; later presses keep the first press's camera.
		if (this._camera == null)
		{
			this._camera = eventData.pressEventCamera;
		}
		// Skill joysticks stay dim while pressed; other types light fully.
		if (joystickType != EnumJoystickType.Skill )
		{
			SetLighting(1f);
		}
		//判断摇杆非技能
		if (joystickType == EnumJoystickType.Move)//摇杆位置适配
		{
			//本地坐标
			Vector3 pos;
			// Scales the screen position by 1136/width and 640/height into the anchored position
			// of joystickOBJ; on a 2272x1280 screen a touch at (1000, 400) places it at (500,
			// 200). Holding starts in OnBeginDrag instead, so a Move joystick that is tapped
			// without dragging produces no axis.
			pos = new Vector3((1136f / UnityEngine.Screen.width)*eventData.position.x,(640f / UnityEngine.Screen.height)*eventData.position.y,0);
			joystickOBJ.GetComponent<RectTransform>().anchoredPosition = pos;
		}
		else
		{
        	this.isHolding = true;
		}
        // The thumb starts centred; the first hold frame moves it under the finger.
        this.thumbIcon.transform.localPosition = Vector3.zero;
        this.thumbIcon.gameObject.SetActive(true);
        this.currentTouchPos = eventData.position;
        if (OnJoystickPress != null)
        {
            OnJoystickPress(this);
        }
        if (OnSkillJoystickPress != null)
        {
            OnSkillJoystickPress(this);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Cleared so that the next drag raises the move-start events again.
        this.isStartDrag = false;
        this.currentTouchPos = eventData.position;
        thumbIcon.transform.localPosition = Vector3.zero;
        if (joystickType == EnumJoystickType.Skill)
        {
            SetLighting(minAlpha);
        }
        else
        {
            // Non-skill joysticks fade from full brightness to minAlpha over half a second instead
            // of snapping.
            FadeOut(1f, minAlpha);
        }
        thumbIcon.gameObject.SetActive(false);
		// A Move joystick that jumped under the finger on press returns to the fixed anchored
		// position (144, 144).
		if (joystickType == EnumJoystickType.Move)
		{
            //如果是技能的话 聚拢手指会出现大圈。
            //图不见了，但是收不到聚拢事件
            joystickOBJ.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(144, 144, 0);
		}
		// Holding ends before the end events fire, so listeners see IsHolding false while
		// JoystickAxis still holds the last value.
		this.isHolding = false;
        if (OnJoystickMoveEnd != null)
        {
            OnJoystickMoveEnd(this);
        }

        if (OnSkillJoystickMoveEnd != null)
        {
            OnSkillJoystickMoveEnd(this);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
		if(joystickType == EnumJoystickType.Move)
		{
        	this.isHolding = true;
		}
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDisable)
        {
            return;
        }
        // Move-start events fire once per drag, and OnPointerUp resets the flag.
        if (!isStartDrag)
        {
            isStartDrag = true;
            if (OnJoystickMoveStart != null)
            {
                OnJoystickMoveStart(this);
            }
            if (OnSkillJoystickMoveStart != null)
            {
                OnSkillJoystickMoveStart(this);
            }
        }

        // Only records the point; Update computes the axis from it.
        this.currentTouchPos = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    
    }
    //计算摇杆向量
    private void CalculateJoystickAxis(Vector2 touchPos)
    {
        Vector3 offsetPos = Vector3.zero;
        Vector2 localPoint;
        // Converts into joystickImage's local space; if the conversion fails, the offset stays
        // zero and the axis drops to zero.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickImage,
            new Vector3(touchPos.x, touchPos.y, 0), _camera, out localPoint))
        {
            offsetPos = new Vector3(localPoint.x, localPoint.y, 0);
        }

        // The offset is measured from this object's local position.
        offsetPos = offsetPos - this.transform.localPosition;
        if (isLimitInCircle)
        {
            // Example with radius 100 and this object at local zero: a point (120, 160) has length
            // 200 and is pulled back to (60, 80), giving an axis of (0.6, 0.8). Without the limit
            // the axis would be (1.2, 1.6).
            if (offsetPos.magnitude > radius)
            {
                //收回界外
                offsetPos = offsetPos.normalized * radius;
            }
        }
        this.thumbIcon.transform.localPosition = offsetPos;
        lastJoystickAxis = joystickAxis;
        this.joystickAxis = new Vector2(offsetPos.x / radius, offsetPos.y / radius);
    }
    //设置摇杆大小
    private void SetJoystickSize(int radius)
    {
    }
    //设置亮度
    public void SetLighting(float alpha)
    {
        // Stops any running fade first; otherwise its later updates would overwrite the alpha set
        // here.
        iTween.Stop(this.gameObject, "value"); //去除当前动画
        //渐变只能作用于alpha
        background.color = new Color(255, 255, 255, alpha);
    }
    void FadeOut(float fromAlpha, float toAlpha)
    {
        Hashtable hash = new Hashtable();
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("from", fromAlpha);
        hash.Add("to", toAlpha);
        hash.Add("time", 0.5f);
        // iTween calls this method by name on every update, so OnFadeOutTween must keep this name.
        hash.Add("onupdate", "OnFadeOutTween");
        iTween.ValueTo(this.gameObject, hash);
    }
    void OnFadeOutTween(float value)
    {
        background.color = new Color(255, 255, 255, value);
    }
}
