/*
 * Draws the aiming aid for the local player's current skill. InitSkillAssistInfo takes a
 * SkillInfoData and chooses one of three displays: direction prompts fanned out under dirParent, a
 * growing line for skill id 3003, or a movable scope when atkRange is 5. SetFirstAttackTarget then
 * points the aid or the scope at the nearest visible actor within atkDistance, or falls back to
 * the actor's own heading. Update animates the 3003 growth, and MoveScope, GetScopePosition and
 * SniperRanage let callers drag the scope and read results back. Every method reads skillInfo, so
 * InitSkillAssistInfo must run first.
 */
using UnityEngine;

public class SkillAssist : MonoBehaviour
{
    public GameObject skillRnage;
    public GameObject dirParent;
    public GameObject dirTextureClone;
    public GameObject scope;
    public GameObject line;
    private SkillInfoData skillInfo;
    /// <summary>
    /// True only while the 3003 growth animation runs; Update checks it each frame and clears it
    /// once skillRnage reaches atkDistance.
    /// </summary>
    private bool isScale;

    /// <summary>
    /// Only the atkRange 5 branch sets this true, and that is also the only mode that shows the
    /// scope.
    /// </summary>
    private bool _isCanMoveScope = false;
    public bool IsCanMoveScope
    {
        get
        {
            return _isCanMoveScope;
        }
        set
        {
            _isCanMoveScope = value;
        }
    }

	void Start () {
	
	}

    public void InitSkillAssistInfo(SkillInfoData data)
    {
        skillInfo = data;
        isScale = false;
        // Removes earlier prompts but keeps line, which lives under the same parent. Looping by
        // index over childCount works because Destroy is deferred to the end of the frame, so the
        // child list does not shrink during the loop.
        for (int i = 0; i < dirParent.transform.childCount; i++)
        {
            if (dirParent.transform.GetChild(i).gameObject != line.gameObject)
                Destroy(dirParent.transform.GetChild(i).gameObject);
        }

        // Default range size; the 3003 branch resets it to one so that Update can grow it back to
        // atkDistance.
        skillRnage.transform.localScale = new Vector3(data.atkDistance, data.atkDistance, data.atkDistance);
        line.gameObject.SetActive(false);

        // Any atkRange other than 5 hides the scope and uses either the 3003 line or fanned
        // prompts.
        if (skillInfo.atkRange != 5)
        {
            IsCanMoveScope = false;
            scope.gameObject.SetActive(false);
            if (skillInfo.id == 3003)
            {
                isScale = true;
                skillRnage.transform.localScale = Vector3.one;
                line.transform.localScale = Vector3.one;
                line.gameObject.SetActive(true);
                // Turns dirParent, which is tipped 90 degrees on X, about its Z by the actor's yaw
                // with the sign flipped, so the line follows the player's current heading.
                float angle = -GameMain.Instance.localPlayerActor.actor.transform.localEulerAngles.y;
                dirParent.transform.rotation = Quaternion.Euler(new Vector3(90, 0, angle));
            }
            else
            {
                // An odd count gets one centre prompt at angle 0, and each pair adds prompts at
                // plus and minus multiples of atkRangeVar. Count 3 with atkRangeVar 15 gives 0, 15
                // and -15 degrees; count 4 gives 15, -15, 30 and -30 with no centre.
                if (data.count % 2 == 1)
                    CreateDirPrompt(data, 0);

                if (data.count > 1)
                {
                    for (int i = 0; i < data.count / 2; i++)
                    {
                        CreateDirPrompt(data, (i + 1) * data.atkRangeVar);
                        CreateDirPrompt(data, (i + 1) * -data.atkRangeVar);
                    }

                }

                SetFirstAttackTarget(data);
            }
        }
        else
        {
            IsCanMoveScope = true;
            scope.gameObject.SetActive(true);
            // The scope is scaled on each axis to twice atkRangeVar; for example, atkRangeVar 3
            // gives a scale of 6.
            scope.transform.localScale = new Vector3(2 * data.atkRangeVar, 2 * data.atkRangeVar, 2 * data.atkRangeVar);
            SetFirstAttackTarget(data);
        }
    }

    /// <summary>
    /// Finds the nearest actor within atkDistance across both serverPlayerActorDict and
    /// aiActorDict, with minDistance -1 meaning that none has been found yet. With a target, skill
    /// 6000 moves the scope onto it and other skills turn the aim toward it.
    /// </summary>
    void SetFirstAttackTarget(SkillInfoData data)
    {
        bool isSetRightDir = false;//是否设置正确的方向

        float minDistance = -1;
        Vector3 firstAttackTargetPos = Vector3.zero;
        foreach (PlayerActor item in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (item != null)
            {
                // An actor whose GrassID is -1 is always considered; any other GrassID counts only
                // when the local player shares it.
                if (item.GrassID != -1 && GameMain.Instance.localPlayerActor.GrassID != item.GrassID) continue;
                float distance = Vector3.Distance(GameMain.Instance.localPlayerActor.transform.position, item.transform.position);
                if (distance <= data.atkDistance)
                {
                    if(minDistance == -1)
                    {
                        minDistance = distance;
                        firstAttackTargetPos = item.transform.position;
                        isSetRightDir = true;
                    }
                    else
                    {
                        if(distance < minDistance)
                        {
                            minDistance = distance;
                            firstAttackTargetPos = item.transform.position;
                            isSetRightDir = true;
                        }
                    }
                }
            }
        }

        foreach (AIActor item in GameMain.Instance.aiActorDict.Values)
        {
            if (item.GrassID != -1 && GameMain.Instance.localPlayerActor.GrassID != item.GrassID) continue;
            if (item.transform != null)
            {
                float distance = Vector3.Distance(GameMain.Instance.localPlayerActor.transform.position, item.transform.position);
                if (distance <= data.atkDistance)
                {
                    if (minDistance == -1)
                    {
                        minDistance = distance;
                        firstAttackTargetPos = item.transform.position;
                        isSetRightDir = true;
                    }
                    else
                    {
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            firstAttackTargetPos = item.transform.position;
                            isSetRightDir = true;
                        }
                    }
                }
            }
        }

        if (isSetRightDir && firstAttackTargetPos != Vector3.zero)
        {
            if (data.id == 6000)
            {
                Vector3 centerPos = (GameMain.Instance.localPlayerActor.transform.position - firstAttackTargetPos).normalized;
                Vector3 pos = -centerPos * Vector3.Distance(GameMain.Instance.localPlayerActor.transform.position, firstAttackTargetPos);
                // pos is the target's offset from the player, and its ground X and Z become the
                // scope's local X and Y. A target 3 units along +Z puts the scope at local (0, 3,
                // 0).
                scope.transform.localPosition = new Vector3(pos.x, pos.z, 0);
            }
            else
            {
                Vector3 dir = (GameMain.Instance.localPlayerActor.transform.position - firstAttackTargetPos).normalized;
                // -dir points from the player to the target; this aim is also stored as bulletDir,
                // with opModel marked as Enemy.
                GameMain.Instance.SetSkillAssistDir(Quaternion.LookRotation(-dir), false);
                GameMain.Instance.localPlayerActor.opModel = EnumAttackDir.Enemy;
                GameMain.Instance.localPlayerActor.bulletDir = -dir;
            }
        }
        // With no target in range, the aid falls back to the actor's heading, as in the 3003
        // branch.
        if (!isSetRightDir)
        {
            float angle = -(GameMain.Instance.localPlayerActor.actor.transform.localEulerAngles.y);
            dirParent.transform.rotation = Quaternion.Euler(new Vector3(90, 0, angle));
        }
    }

    void CreateDirPrompt(SkillInfoData data, float angle)
    {
        // Skills whose itemId is "fist" get no prompts.
        if (data.itemId == "fist")
            return;

        GameObject go = EldaTec.UITools.AddChild(dirParent.gameObject, dirTextureClone.gameObject);
        go.SetActive(true);
        // Prompt length scales on local Y with atkDistance, and the prompt is turned about local Z
        // by the given angle.
        go.transform.localScale = new Vector3(1, data.atkDistance, 1);
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    public void MoveScope(Vector3 pos)
    {
        // The input is scaled by atkDistance, so an input of (0.5, 0.25, 0) with atkDistance 8
        // places the scope at local (4, 2, 0).
        scope.transform.localPosition = pos * skillInfo.atkDistance;
    }

    public Vector3 GetScopePosition()
    {
        return scope.transform.position;
    }

    public float SniperRanage()
    {
        // Update grows line on Y at half the rate of skillRnage, so doubling its Y scale tracks
        // the range. Both start at 1, and after 0.5 seconds the range is 7 while this returns 8.
        return line.transform.localScale.y * 2;
    }

    void Update()
    {
        if (isScale)
        {
            // Range scale grows by 12 per second and line Y by 6 per second. Once the range
            // reaches atkDistance it is clamped, growth stops and the camera stretch is ended.
            skillRnage.transform.localScale += new Vector3(Time.deltaTime * 3 * 2 * 2, Time.deltaTime * 3 * 2 * 2, Time.deltaTime * 3 * 2 * 2);
            line.transform.localScale += new Vector3(0, Time.deltaTime * 1.5f * 2 * 2, 0);
            if (skillRnage.transform.localScale.x >= skillInfo.atkDistance)
            {
                skillRnage.transform.localScale = new Vector3(skillInfo.atkDistance, skillInfo.atkDistance, skillInfo.atkDistance);
                isScale = false;
                GameMain.Instance.cameraStretch.StopStretch();
            }
        }
    }
}
