/*
 * Runs a computer-controlled combatant on the local client. Each frame it waits out an idle delay,
 * then runs a state machine over EnumAIAction: it picks the nearest visible target, chooses a
 * weapon, and either steers a NavMeshAgent toward the target or starts an attack or a roll. The
 * agent lives on agentObj, and Move copies agentObj's position and rotation onto this object each
 * frame. Damage arrives from bullet triggers, the poison ring and grenade blasts, and HurtLogic
 * and ExitGame turn it into HP loss, loot drops and kill messages. Outside AI-only mode, each
 * local decision is also passed to the local player actor, and the public RPC methods apply the
 * same visible effects without any decision making.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EvroLio.RuntimeDataProtection;
using EvroLio.Utils;
using UnityEngine;
using UnityEngine.AI;
using EldaTec;

/// <summary>
/// Role subclass whose fields drive one bot. The action field, attackCDTime, currentUseWeaponID and
/// bulletDir are shared by the decision, attack and roll methods, and the animation callbacks read
/// them later.
/// </summary>
public class AIActor : Role
{
    /// <summary>
    /// Id of the role a Brave bot last chose to walk toward; -1 until one is chosen.
    /// </summary>
    private int _targetID = -1;
    public NavMeshAgent agent;
    /// <summary>
    /// Weapons keyed by item id. InitWeaponData checks ContainsKey before adding, while
    /// PushWeaponData adds blindly, so a repeated id there throws ArgumentException.
    /// </summary>
    public Dictionary<string, AIWeaponData> weaponDataDict = new Dictionary<string, AIWeaponData>();
    private Vector3 prvPos;
    public EnumAIAction action;
    /// <summary>
    /// Object that carries the navigation agent; its position and rotation are the source Move
    /// copies onto this bot.
    /// </summary>
    public GameObject agentObj;
    private Vector3 moveSafeTragetPos;
    public float showRoleInfoTime;
    private float searchCDTime;
    private bool isStartAI;
    /// <summary>
    /// Seconds counted before the AI starts; once it reaches robotTypeData.idelTime, isStartAI
    /// turns on.
    /// </summary>
    private float idleTime;
    /// <summary>
    /// When false, Update only advances rolls and the info panel, so the bot is moved purely by the
    /// RPC methods.
    /// </summary>
    public bool isLocAI;
    /// <summary>
    /// Seconds since the last attack or roll. It starts at 1, so the first attack is allowed at
    /// once, and FindRole requires it to be at least 1 before acting.
    /// </summary>
    private float attackCDTime = 1;
    private string currentUseWeaponID = string.Empty;
    /// <summary>
    /// Time credited toward the next poison damage tick, advanced 0.5 per poison check made outside
    /// the safe region.
    /// </summary>
    private float _elapsedTime;
    /// <summary>
    /// Frame-time accumulator that gates the poison check to once every 0.5 seconds.
    /// </summary>
    private float _poisonTime;
    public Vector3 curPos = Vector3.zero;
    public Quaternion curRotation = Quaternion.identity;
    public Transform myTransform;
    /// <summary>
    /// One-shot flag that makes the next Idel frame pick a safe-zone move before searching.
    /// </summary>
    public bool isCheckPoison = true;
    public RobotTypeData robotTypeData;
    /// <summary>
    /// Loot table type taken from the chosen equipment set; ExitGame uses it to roll drops.
    /// </summary>
    public int robotLootType;
    /// <summary>
    /// Frame-time accumulator that limits target searches to one every 0.2 seconds.
    /// </summary>
    private float _findRoleTime;

    void Awake()
    {
        // Cached here so InitAIData and every per-frame method can use myTransform without looking
        // it up again.
        myTransform = this.transform;
    }

    void Start()
    {
        // Attacks fire on these animation callbacks rather than when the attack is chosen;
        // OnDestroy removes the handlers.
        actor.OnOpenFireCallback += OnOpenFire;
        actor.OnOpenFireOverCallback += OnOpenFireOver;
    }

    /// <summary>
    /// 初始化AI角色数据
    /// </summary>
    public void InitAIData(int id, string nickName, Vector3 pos, int masterID, out string weaponDataJson, bool isInitWeapon = true)
    {
        // Assigned first so the out value is defined when isInitWeapon is false.
        weaponDataJson = string.Empty;
        isCheckPoison = true;
        action = EnumAIAction.Idel;
        myTransform.position = pos;

        // A fresh RoleData replaces any earlier one, so HP and properties start from initData
        // defaults.
        roleData = new RoleData();
        roleData.initData(RoleSex.Man);
        roleData.isAI = true;
        roleData.id = id;
        roleData.nickName = nickName;
        roleData.masterID = masterID;

        // The HP panel stays hidden until the bot is hit.
        roleInfo.gameObject.SetActive(false);
        roleInfo.RefeshHp(roleData.propDict[RolePropKey.Hp]);
        roleInfo.nameLabel.text = roleData.nickName;
        isShowRoleInfo = false;

        myTransform.name = roleData.nickName;
        actor.SetAction(EnumRoleAction.IDLE);
        if (isInitWeapon)
        {
            // robotTypeData must already be set, because InitWeaponData reads robotTypeData.equip.
            weaponDataJson = InitWeaponData();
        }


    }


    /// <summary>
    /// 初始化AI角色武器数据
    /// </summary>
    string InitWeaponData()
    {
        string connent = string.Empty;
        Hashtable root = new Hashtable();
        Hashtable weapons = new Hashtable();

        int index = 0;
        // Weighted random pick: the int overload of Random.Range excludes its upper bound, so a
        // total weight of 10 yields 0 to 9, and the list maps that value to one equipment set.
        int weight = UnityEngine.Random.Range(0, Singleton<DataManager>.Instance.robotEquipList.GetAllWeight(robotTypeData.equip));
        RobotEquipData equipData = Singleton<DataManager>.Instance.robotEquipList.GetRobotEquipDataByWeight(robotTypeData.equip, weight);

        for (int i = 0; i < equipData.weapon.Length; i++)
        {
            // Skips empty ids, non-positive counts and ids already owned, so Add cannot throw. The
            // index counts only accepted entries, so the weapon table keys run 0, 1, 2 with no
            // gaps.
            if (!string.IsNullOrEmpty(equipData.weapon[i]) && equipData.count[i] > 0 && !weaponDataDict.ContainsKey(equipData.weapon[i]))
            {
                AIWeaponData weaponData = new AIWeaponData();
                weaponData.InitData(equipData.weapon[i], equipData.count[i]);
                weaponDataDict.Add(weaponData.itemID, weaponData);

                Hashtable weapon = new Hashtable();
                weapon["id"] = weaponData.itemID;
                weapon["n"] = equipData.count[i];
                weapons.Add(index, weapon);
                index++;
            }

        }

        // Every bot also gets "roll", stored and reported with a count of -1.
        string[] baseItems = new string[] { "roll" };
        for (int i = 0; i < baseItems.Length; i++)
        {
            if (!weaponDataDict.ContainsKey(baseItems[i]))
            {
                AIWeaponData weaponData = new AIWeaponData();
                weaponData.InitData(baseItems[i], -1);
                weaponDataDict.Add(weaponData.itemID, weaponData);

                Hashtable weapon = new Hashtable();
                weapon["id"] = weaponData.itemID;
                weapon["n"] = -1;
                weapons.Add(index, weapon);
                index++;
            }
        }

        robotLootType = equipData.lootType;
        root["weapon"] = weapons;
        // The encoded table has the shape weapon → {index → {id, n}}, and the same JSON is
        // returned through InitAIData's out parameter.
        connent = FCJson.jsonEncode(root);
        return connent;
    }

    /// <summary>
    /// 添加武器
    /// </summary>
    public void PushWeaponData(string itemId, int num)
    {
        AIWeaponData weaponData = new AIWeaponData();
        weaponData.InitData(itemId, num);
        weaponDataDict.Add(weaponData.itemID, weaponData);
    }

    /// <summary>
    /// 初始化闲置状态
    /// </summary>
    void InitIdel()
    {
        // Halts the agent and returns to Idel; Logic will then run the safe-zone check (if
        // flagged) and a new target search.
        actor.SetAction(EnumRoleAction.IDLE);
        action = EnumAIAction.Idel;
        agent.isStopped = true;
    }

    void Update()
    {
        //前翻滚更新方法必须执行
        RollLogic(Time.deltaTime);
        // RollLogic runs before this check, so a roll keeps moving on non-local copies and before
        // the AI has started.
        if (!isLocAI)
        {
            ShowRoleInfoLogic(Time.deltaTime);
            return;
        }

        float delteTime = Time.deltaTime;
        // With idelTime 3 at 60 frames per second, the bot stands still for about 180 frames
        // before deciding anything.
        if (!isStartAI)
        {
            idleTime += delteTime;
            if (idleTime >= robotTypeData.idelTime)
            {
                isStartAI = true;
            }
        }
        else
        {
            // Logic runs first, because it may set a destination or rotate agentObj, and Move then
            // copies that result onto the bot in the same frame.
            Logic();
            Move();
            CheckPoisonLogic();
            ShowRoleInfoLogic(delteTime);
            foreach (AIWeaponData weaponData in weaponDataDict.Values)
            {
                weaponData.Update(delteTime);
            }

            BufferLogic(delteTime);

        }

    }

    void ShowRoleInfoLogic(float deltaTime)
    {
        if (isShowRoleInfo)
        {
            showRoleInfoTime += deltaTime;
            // The panel hides 5 seconds after the last hit; each new hit resets showRoleInfoTime
            // to 0.
            if (showRoleInfoTime >= 5)
            {
                isShowRoleInfo = false;
                roleInfo.gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        // Guarded because actor might already be gone during teardown; this mirrors the
        // subscriptions in Start.
        if (actor != null)
        {
            actor.OnOpenFireCallback -= OnOpenFire;
            actor.OnOpenFireOverCallback -= OnOpenFireOver;
        }
    }

    void Move()
    {
        // The agent's object leads and this object follows. Writing nextPosition back keeps the
        // agent's internal position equal to where the bot is drawn.
        myTransform.position = agentObj.transform.position;
        actor.myTransform.rotation = agentObj.transform.rotation;

        agent.nextPosition = myTransform.position;
    }

    void CheckPoisonLogic()
    {
        // Subtracting 0.5 instead of zeroing keeps the leftover time; for example 0.52 becomes
        // 0.02, so checks stay on a steady 0.5 second rhythm.
        if (_poisonTime >= 0.5f)
        {
            _poisonTime -= 0.5f;
            if (Singleton<PoisonRingManager>.Instance != null)
            {
                // Squared distance is compared with the squared ring scale to avoid a square root.
                // With CurScale 10 and a distance of 12, 144 ≥ 100, so the bot is outside.
                var distanceSqrt = (myTransform.position - Singleton<PoisonRingManager>.Instance.bPosSpr.transform.position).sqrMagnitude;
                // A maxRing of 0 counts every position as safe.
                if (Singleton<PoisonRingManager>.Instance.maxRing != 0 &&
                    distanceSqrt >= Singleton<PoisonRingManager>.Instance.CurScale * Singleton<PoisonRingManager>.Instance.CurScale)
                {
                    DoPoisonRingHurtLogic(false);
                }
                else
                {
                    DoPoisonRingHurtLogic(true);
                }
            }
        }
        _poisonTime += Time.deltaTime;
    }

    void DoPoisonRingHurtLogic(bool isInSafeRegion)
    {
        if (!isInSafeRegion)
        {
            // _elapsedTime grows by 0.5 per outside check and is not reset inside. With hurtTime
            // 1, the first tick lands on the third check outside, then every second check.
            if (_elapsedTime >= Singleton<PoisonRingManager>.Instance.bigRingInfoData.hurtTime)
            {
                _elapsedTime -= Singleton<PoisonRingManager>.Instance.bigRingInfoData.hurtTime;
                // HP is reduced before the dead check, so a dead bot's HP can still drop, but the
                // branch below skips it.
                roleData.propDict[RolePropKey.Hp] -= Singleton<PoisonRingManager>.Instance.bigRingInfoData.hurtValue;
                if (!roleData.isDead)
                {
                    // Lethal tick: the kill is mirrored first, then ExitGame marks the bot dead
                    // and destroys it, then ClearData removes it from the match lists.
                    if ((int)roleData.propDict[RolePropKey.Hp] <= 0)
                    {
                        if (!PlayerData.Instance.isAIModel)
                        {
                            GameMain.Instance.localPlayerActor.AIExitGame(roleData.id, 0, 0, string.Empty, Localization.Get("IDS_NAME_POISON"));
                        }
                        ExitGame(0, 0, string.Empty, Localization.Get("IDS_NAME_POISON"));
                        ClearData();
                    }
                    else
                    {
                        EncryptInt zero = 0;
                        roleInfo.RefeshHp((int)roleData.propDict[RolePropKey.Hp] < zero ? zero : roleData.propDict[RolePropKey.Hp]);
                        GameMain.Instance.localPlayerActor.AIRefreshHp(roleData.id, (int)roleData.propDict[RolePropKey.Hp] < zero ? zero : roleData.propDict[RolePropKey.Hp]);
                    }
                }

            }
            _elapsedTime += 0.5f;
        }
    }

    /// <summary>
    /// 角色死后重生后继续执行AI
    /// </summary>
    public void ResetMaster()
    {
        // Resumes at once without the idle delay. InitWeaponData only adds weapon ids the bot does
        // not already own, and its JSON is discarded here.
        isStartAI = true;
        isCheckPoison = true;
        prvPos = myTransform.position;
        InitWeaponData();
        InitIdel();
    }
    
    void FindRole(EnumAIAction curAction)
    {
        // Searches at most every 0.2 seconds. The early return after a roll skips the increment at
        // the end, so the next search after a roll waits an extra frame.
        if (_findRoleTime >= 0.2f)
        {
            _findRoleTime -= 0.2f;
            float distanceSqrt;
            Role role = null;
            // viewRange is squared because SearchRoleTargetRole compares squared distances.
            role = SearchRoleTargetRole(robotTypeData.viewRange * robotTypeData.viewRange, out distanceSqrt);
            if (role != null)
            {
                float minAtkDistance;
                string useWeaponID = CurrentUseWeapon(distanceSqrt, out minAtkDistance);
                // No usable weapon reaches the target. Only a Brave bot that is idle approaches,
                // aiming at a point offset 0.5 to 1 units on x and z; other bots keep doing what
                // they were doing.
                if (string.IsNullOrEmpty(useWeaponID))
                {
                    if (robotTypeData.type == EnumRobotType.Brave && curAction == EnumAIAction.Idel)
                    {
                        //主动
                        _targetID = role.roleData.id;
                        Vector3 pos = new Vector3(role.transform.position.x + UnityEngine.Random.Range(0.5f, 1f), role.transform.position.y, role.transform.position.z + UnityEngine.Random.Range(0.5f, 1f));
                        FindTargetRole(pos);
                    }
                }
                else
                {
                    if (attackCDTime >= 1)
                    {
                        // A roll can be chosen at any distance; it goes along the model's current
                        // facing and spends the roll charge in DoRollLogicLoc.
                        if (useWeaponID == "roll")
                        {
                            currentUseWeaponID = "roll";
                            DoRollLogicLoc(currentUseWeaponID, actor.myTransform.forward);
                            if (!PlayerData.Instance.isAIModel)
                            {
                                GameMain.Instance.localPlayerActor.AIDoRollLogicLoc(roleData.id, currentUseWeaponID, actor.myTransform.forward);
                            }
                            return;
                        }
                        else
                        {
                            // Shooting needs the target out of grass or in the same grass patch as
                            // this bot; otherwise the bot walks to an offset point near it.
                            if (role.GrassID == -1 || GrassID == role.GrassID)
                            {
                                currentUseWeaponID = useWeaponID;
                                if (weaponDataDict.ContainsKey(currentUseWeaponID))
                                {
                                    // If the line of fire is blocked, the bot paths straight to
                                    // the target's position instead.
                                    if (IsCanShoot(minAtkDistance, role.transform.position))
                                    {
                                        // The direction is from this bot toward the target; the
                                        // distance drives the aim spread in CurrentBulletDir.
                                        ReadyOpenFireLoc(-(myTransform.position - role.transform.position).normalized, weaponDataDict[currentUseWeaponID].skillInfo,
                                            Vector3.Distance(myTransform.position, role.transform.position), role.transform.position);

                                        if (!PlayerData.Instance.isAIModel)
                                        {
                                            GameMain.Instance.localPlayerActor.AIOnOpenFire(roleData.id, -(myTransform.position - role.transform.position).normalized, currentUseWeaponID,
                                                Vector3.Distance(myTransform.position, role.transform.position), role.transform.position);
                                        }

                                    }
                                    else
                                    {
                                        FindTargetRole(role.transform.position);
                                    }
                                }

                            }
                            else
                            {
                                Vector3 targetPos = new Vector3(role.transform.position.x + UnityEngine.Random.Range(0.5f, 1f), role.transform.position.y, role.transform.position.z + UnityEngine.Random.Range(0.5f, 1f));
                                FindTargetRole(targetPos);
                            }
                        }




                    }
                }

            }
        }
        _findRoleTime += Time.deltaTime;

    }

    void FindTargetRole(Vector3 pos)
    {
        NavMeshPath aNewPath = new NavMeshPath();
        // If no path to pos can be calculated, nothing changes and the bot keeps its current
        // action.
        if (agent.CalculatePath(pos, aNewPath))
        {
            actor.SetAction(EnumRoleAction.RUN);
            action = EnumAIAction.SearchRole;
            agent.isStopped = false;
            agent.SetDestination(pos);
        }
    }

    void DoRollLogicLoc(string itemID, Vector3 dir)
    {
        // Stops the agent and turns agentObj so Move carries the facing onto the model. The
        // cooldown and charge are spent here; the Shoot call reads currentUseWeaponID, which
        // FindRole set to itemID just before.
        agent.isStopped = true;
        bulletDir = dir;
        agentObj.transform.rotation = Quaternion.LookRotation(bulletDir);
        action = EnumAIAction.Roll;
        actor.SetAction(weaponDataDict[itemID].skillInfo.action);
        actor.ShowCurWeaponModel(weaponDataDict[itemID].skillInfo.itemId, roleData.sex, false);
        attackCDTime = 0;
        weaponDataDict[currentUseWeaponID].Shoot();
        InitRollLogic(weaponDataDict[itemID].skillInfo.atkRangeVar);
    }

    public void DoRollLogicRPC(string itemID, Vector3 dir)
    {
        // Applies only the visible roll on a non-local copy: no agent, cooldown or charge changes.
        bulletDir = dir;
        actor.SetAction(weaponDataDict[itemID].skillInfo.action);
        actor.ShowCurWeaponModel(weaponDataDict[itemID].skillInfo.itemId, roleData.sex, false);
        InitRollLogic(weaponDataDict[itemID].skillInfo.atkRangeVar);
    }

    void Logic()
    {
        // The cooldown accumulates every started frame, whatever the current action.
        attackCDTime += Time.deltaTime;
        switch (action)
        {
            case EnumAIAction.MoveSafeZone:
            case EnumAIAction.SearchRole:
                // Only a remaining distance strictly between 0 and 1 counts as arrival and returns
                // to Idel. A value of 0 or ≥1 keeps searching, so a target found on the way can
                // interrupt the move.
                if (agent.remainingDistance != 0 && agent.remainingDistance < 1)
                {
                    InitIdel();
                }
                else
                {
                    FindRole(action);
                }
                break;
        }


        // The safe-zone check runs once per flag set. InitAIData and ResetMaster set the flag, and
        // so does a Brave bot at the end of every attack.
        if (action == EnumAIAction.Idel)
        {
            if (isCheckPoison)
            {
                isCheckPoison = false;
                if (robotTypeData.type == EnumRobotType.Brave)
                {
                    // A Brave bot walks toward the small ring only when it is outside it.
                    CheckSafeRegionLogic();
                }
                else if (robotTypeData.type == EnumRobotType.Insidious)
                {
                    // An Insidious bot heads for a random safe point and skips the search this
                    // frame if a path exists.
                    Vector3 endPos = GameMain.Instance.GetRandomSafeRegionPos();
                    NavMeshPath path = new NavMeshPath();
                    if (agent.CalculatePath(endPos, path))
                    {
                        actor.SetAction(EnumRoleAction.RUN);
                        action = EnumAIAction.MoveSafeZone;
                        agent.isStopped = false;
                        agent.SetDestination(endPos);
                        return;
                    }
                    else
                    {
                        // Without a path, the bot switches to Brave behaviour from then on and
                        // uses the small-ring check instead.
                        robotTypeData.type = EnumRobotType.Brave;//变成主动
                        CheckSafeRegionLogic();
                    }
                }
            }

            FindRole(action);
        }
    }

    void CheckSafeRegionLogic()
    {
        // Distance to the small ring's edge, truncated to int. A bot 20 units from the centre with
        // radius 12.7 gets 7; anything inside, or less than 1 unit outside, gives 0 or less and no
        // move.
        int distance = (int)(Vector3.Distance(myTransform.position, Singleton<PoisonRingManager>.Instance.sPosSpr.transform.position) - Singleton<PoisonRingManager>.Instance.smallRingInfoData.radius);
        if (distance >= 0.5f)
        {
            Vector3 currentDir = (myTransform.position - Singleton<PoisonRingManager>.Instance.sPosSpr.transform.position).normalized;
            // Steps toward the centre by that many units, which lands near the ring's edge.
            Vector3 endPos = myTransform.position - currentDir * distance;
            NavMeshPath path = new NavMeshPath();
            if (agent.CalculatePath(endPos, path))
            {
                actor.SetAction(EnumRoleAction.RUN);
                action = EnumAIAction.MoveSafeZone;
                agent.isStopped = false;
                agent.SetDestination(endPos);
            }
        }
    }

    bool IsCanShoot(float atkDistance, Vector3 targetPos)
    {
        // The ray runs 1 unit above both feet and only as far as the weapon reaches. Only a House
        // or a Wall that is not isAir blocks; any other hit, or no hit, allows the shot.
        Vector3 origin = new Vector3(myTransform.position.x, myTransform.position.y + 1, myTransform.position.z);
        Vector3 dir = -(origin - new Vector3(targetPos.x, targetPos.y + 1, targetPos.z)).normalized;
        Ray ray = new Ray(origin, dir);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, atkDistance))
        {
            GameObject hitObj = hit.transform.gameObject;
            House house = hitObj.GetComponent<House>();
            if (house != null)
            {
                return false;
            }
            Wall wall = hitObj.GetComponent<Wall>();
            if (wall != null && !wall.isAir)
            {
                return false;
            }
        }
        return true;
    }

    void OnTriggerEnter(Collider other)
    {
        // Ignores stopped bullets and the bot's own bullets.
        var bullet = other.transform.GetComponent<Bullet>();
        if (bullet != null && !bullet.isStop)
        {
            var sender = bullet.sender;
            if (sender != null && sender != this)
            {
                // A sender skill of 3005 hands the bullet to DoBazookaBullet and skips the damage
                // path below.
                if (sender.roleData.skillID == 3005)
                {
                    Singleton<SkillManager>.Instance.DoBazookaBullet(bullet, bullet.transform.position);
                }
                else
                {

                    //查看子弹是否触发添加Buff
                    CheckBuffByHit(sender.roleData.skillID, "1");

                    //子弹击中消失
                    bullet.gameObject.SetActive(false);

                    //播放被击中的特效
                    Singleton<SkillManager>.Instance.PlayEffectHit(myTransform.position);

                    isShowRoleInfo = true;
                    showRoleInfoTime = 0;
                    roleInfo.gameObject.SetActive(true);

                    // Damage is applied only for hits from the local player or from an AI whose
                    // master is the local player. Other hits still hide the bullet, play the
                    // effect and show the panel here.
                    if (!sender.roleData.isAI)
                    {
                        if (sender.roleData.id == GameMain.Instance.localPlayerActor.roleData.id)
                        {
                            // ExitGame does not remove the bot from the match lists, so a kill
                            // reported by HurtLogic needs ClearData here.
                            if (HurtLogic(sender.roleData, bullet.skillID, 0, false, bullet.comboCount))
                            {
                                ClearData();
                            }
                        }
                    }
                    else
                    {
                        if (sender.roleData.masterID == GameMain.Instance.localPlayerActor.roleData.id)
                        {
                            if (HurtLogic(sender.roleData, bullet.skillID, 0, false, bullet.comboCount))
                            {
                                ClearData();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 清除死亡AI的记录并刷新对局状态
    /// </summary>
    public void ClearData()
    {
        // Removes the bot from both id lists and the actor dictionary before the counts and
        // game-over check run, so they no longer include it.
        if (GameMain.Instance.localPlayerActor.otherAiIdList.Contains(roleData.id))
        {
            GameMain.Instance.localPlayerActor.otherAiIdList.Remove(roleData.id);
        }

        if (GameMain.Instance.localPlayerActor.aiIdList.Contains(roleData.id))
        {
            GameMain.Instance.localPlayerActor.aiIdList.Remove(roleData.id);
        }
        GameMain.Instance.aiActorDict.Remove(roleData.id);
        GameMain.Instance.RefreshKillNumber();
        GameMain.Instance.RefreshAliveNum(0);
        GameMain.Instance.CheckGameOver();
    }

    /// <summary>
    ///伤害逻辑
    /// </summary>
    public bool HurtLogic(RoleData data, int skillID, float distance = 0, bool isAtkMySelf = false, int comboCount = 0)
    {
        bool isKilled = false;
        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

        int atk = 0;
        // A non-combo skill parses atk as one number. A combo skill takes a comma-separated entry
        // by comboCount, falling back to the first: "10,15,30" gives 15 for combo 1 and 10 for
        // combo 5.
        if (skillInfo.isCombo == 0)
        {
            atk = int.Parse(skillInfo.atk);
        }
        else
        {
            string[] strAtkValue = skillInfo.atk.Split(',');
            if (comboCount < strAtkValue.Length)
            {
                atk = int.Parse(strAtkValue[comboCount]);
            }
            else
            {
                atk = int.Parse(strAtkValue[0]);
            }
        }

        int value = atk;

        if (skillInfo.itemId == "grenade")
        {
            //手雷的伤害=1-（角色距离爆炸中心的距离/手雷攻击范围）*（手雷攻击力上限-手雷攻击力下限）+手雷攻击力下限 
            int grenade_atk_max = atk;
            int grenade_atk_min = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("grenade_damage_min");
            // Linear falloff from atk at the centre down to the configured minimum at atkRangeVar.
            // With atk 100, minimum 20, range 5 and distance 2: (1 - 0.4) × 80 = 48, plus 20 = 68.
            value = (int)((1 - distance / skillInfo.atkRangeVar) * (grenade_atk_max - grenade_atk_min)) + grenade_atk_min;
        }

        int hurtValue = value;
        //计算当前武器损耗
        if ((int)roleData.Durability > 0 && roleData.weaponIconStateDict[6] != string.Empty)
        {
            string id = roleData.weaponIconStateDict[6];
            float lossLess = float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[id].var2);

            if ((int)roleData.Durability - value * lossLess < 0)
            {
                hurtValue = value - roleData.Durability + (int)(roleData.Durability * (1 - lossLess));
                roleData.Durability = 0;
            }
            else
            {
                hurtValue = (int)(value * (1 - lossLess));
                roleData.Durability -= (int)(value * lossLess);
            }
        }


        // Hits on a bot already marked dead do nothing and return false.
        if (!roleData.isDead)
        {
            // On a lethal hit HP is not reduced; ExitGame marks the bot dead and destroys it, and
            // the caller must remove it from the match via the returned true.
            if ((int)roleData.propDict[RolePropKey.Hp] - hurtValue <= 0)
            {

                if (!PlayerData.Instance.isAIModel)
                {
                    GameMain.Instance.localPlayerActor.AIExitGame(roleData.id, data.id, skillID, string.Empty, data.nickName);
                }

                ExitGame(data.id, skillID, string.Empty, data.nickName);
                isKilled = true;
            }
            else
            {
                if (!PlayerData.Instance.isAIModel)
                {
                    // The damage amount, not the remaining HP, is mirrored and then subtracted
                    // locally.
                    GameMain.Instance.localPlayerActor.AIRefreshHp(roleData.id, hurtValue);
                }

                RefreshHp(hurtValue);
            }
        }
        return isKilled;
    }

    /// <summary>
    /// 刷新血量
    /// </summary>
    void RefreshHp(int hp)
    {
        // The argument is damage to subtract, not a new HP value.
        roleData.propDict[RolePropKey.Hp] -= hp;
        roleInfo.RefeshHp(roleData.propDict[RolePropKey.Hp]);
    }

    public void AIRefreshHpRPC(int hp)
    {
        RefreshHp(hp);
    }

    void ExitGame(int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "notoxic circle")
    {
        // Marked dead first, so later hits and poison ticks in this frame are ignored.
        roleData.isDead = true;
        int runGameTime = int.Parse(Utils.GetTimeStamp(true)) - int.Parse(PlayerData.Instance.enterGameTime);
        Dictionary<string, EncryptInt> dropItem = new Dictionary<string, EncryptInt>();
        RobotLootData lootData = Singleton<DataManager>.Instance.robotLootList.GetRobotLootDataByLootTypeAndTime(robotLootType, runGameTime);
        for (int i = 0; i < lootData.weapon.Length; i++)
        {
            if (!string.IsNullOrEmpty(lootData.weapon[i]))
            {
                int itemCount = 0;
                // Counts are either "n" or an inclusive "min|max": "2|4" calls Random.Range(2, 5)
                // and gives 2, 3 or 4. Any other format gives 0, and nothing drops for that entry.
                string[] count = lootData.count[i].Split('|');
                if (count.Length == 1)
                {
                    itemCount = int.Parse(count[0]);
                }
                else if (count.Length == 2)
                {
                    itemCount = UnityEngine.Random.Range(int.Parse(count[0]), int.Parse(count[1]) + 1);
                }
                if (itemCount > 0)
                {
                    // The same weapon id listed twice in one loot entry would make Add throw.
                    dropItem.Add(lootData.weapon[i], itemCount);
                }
            }

        }

        if (dropItem.Count > 0)
        {
            // Drops are created only if something rolled a positive count, and they carry the
            // bot's remaining durability.
            GameMain.Instance.DropBoxMasterClient(myTransform.position, dropItem, roleData.Durability);
        }


        roleInfo.RefeshHp(0);
        string killStr = string.Empty;

        //被杀死
        if (killerID != 0)
        {
            SkillInfoData data = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

            string nameidBullet = data.name;
            killStr = string.Format(Localization.Get("IDS_DES_KILL_REMINDER"), killName, roleData.nickName, Localization.Get(nameidBullet));
            GameMain.Instance.ShowKillInfo(killStr);

            if (GameMain.Instance.localPlayerActor.roleData.id == killerID)
            {
                Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(data.bulletHitSfx);
            }

            CheckSuperGodInfo(killerID, killName);
        }
        else
        {
            killStr = string.Format(Localization.Get("IDS_DES_DIE_WAY"), roleData.nickName);
            GameMain.Instance.ShowKillInfo(killStr);
        }

        // Unity destroys the object at the end of the frame, so callers can still run ClearData
        // with this roleData afterwards.
        Destroy(gameObject);
    }

    public void AIExitGameRPC(int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "notoxic circle")
    {
        // The remote counterpart of ExitGame shows the same messages but sets no isDead and rolls
        // no loot; it then calls ClearData itself.
        roleInfo.RefeshHp(0);
        string killStr = string.Empty;

        //被杀死
        if (killerID != 0)
        {
            SkillInfoData data = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

            string nameidBullet = data.name;
            killStr = string.Format(Localization.Get("IDS_DES_KILL_REMINDER"), killName, roleData.nickName, Localization.Get(nameidBullet));
            GameMain.Instance.ShowKillInfo(killStr);

            if (GameMain.Instance.localPlayerActor.roleData.id == killerID)
            {
                Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(data.bulletHitSfx);
            }
            CheckSuperGodInfo(killerID, killName);
        }
        else
        {
            killStr = string.Format(Localization.Get("IDS_DES_DIE_WAY"), roleData.nickName);
            GameMain.Instance.ShowKillInfo(killStr);
        }

        Destroy(gameObject);
        ClearData();
    }

    void CheckSuperGodInfo(int killerID, string killName)
    {
        // Stores each victim's name under the killer's id; from the third kill on, every kill by
        // that killer shows the streak message with the current count.
        if (GameMain.Instance.killInfoDict.ContainsKey(killerID))
        {
            GameMain.Instance.killInfoDict[killerID].Add(roleData.nickName);
        }
        else
        {
            GameMain.Instance.killInfoDict.Add(killerID, new List<string>());
            GameMain.Instance.killInfoDict[killerID].Add(roleData.nickName);
        }

        if (GameMain.Instance.killInfoDict[killerID].Count >= 3)
        {
            GameMain.Instance.ShowSuperGodInfo(killerID, killName, GameMain.Instance.killInfoDict[killerID].Count);
        }
    }

    public override void GrenadeHurtLogic(int skillID)
    {
        // The blast centre is roleData.scopePosition, which ReadyOpenFireLoc set to the target's
        // position. Everything within atkRangeVar, inclusive, takes falloff damage.
        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

        int range = skillInfo.atkRangeVar;

        foreach (PlayerActor playerActor in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (playerActor != null)
            {
                float distance = Vector3.Distance(roleData.scopePosition, playerActor.myTransform.position);
                if (distance <= range)
                {
                    playerActor.isShowRoleInfo = true;
                    playerActor.showRoleInfoTime = 0;
                    playerActor.roleInfo.gameObject.SetActive(true);
                    playerActor.HurtLogic(roleData, skillID, distance);
                }
            }
        }

        if (GameMain.Instance.localPlayerActor != null)
        {
            float distance = Vector3.Distance(roleData.scopePosition, GameMain.Instance.localPlayerActor.myTransform.position);
            if (distance <= range)
            {
                GameMain.Instance.localPlayerActor.isShowRoleInfo = true;
                GameMain.Instance.localPlayerActor.showRoleInfoTime = 0;
                GameMain.Instance.localPlayerActor.roleInfo.gameObject.SetActive(true);
                GameMain.Instance.localPlayerActor.HurtLogic(roleData, skillID, distance);
            }
        }

        // Killed bots are collected and removed after the loop, because removing entries from
        // aiActorDict while enumerating it would throw InvalidOperationException.
        List<int> listAI = new List<int>();

        foreach (AIActor aiActor in GameMain.Instance.aiActorDict.Values)
        {
            if (aiActor != null && aiActor != this)
            {
                float distance = Vector3.Distance(roleData.scopePosition, aiActor.myTransform.position);
                if (distance <= range)
                {
                    aiActor.isShowRoleInfo = true;
                    aiActor.showRoleInfoTime = 0;
                    aiActor.roleInfo.gameObject.SetActive(true);
                    if (aiActor.HurtLogic(roleData, skillID, distance))
                    {
                        listAI.Add(aiActor.roleData.id);
                    }
                }
            }
        }

        if (listAI.Count > 0)
        {
            foreach (var id in listAI)
            {
                GameMain.Instance.aiActorDict.Remove(id);
            }
            GameMain.Instance.RefreshKillNumber();
            GameMain.Instance.RefreshAliveNum(0);
            GameMain.Instance.CheckGameOver();
        }
    }

    public override void BazookaHurtLogic(int skillID, Vector3 pos)
    {
    }

    /// <summary>
    /// 当前应该使用的武器
    /// </summary>
    public string CurrentUseWeapon(float targetDistanceSqr, out float minAtkDistance)
    {
        string useItemID = string.Empty;
        //射程
        minAtkDistance = 0;

        //翻滚既先翻滚，不是翻滚测使用普通攻击
        if (weaponDataDict.ContainsKey("roll"))
        {
            // The int Random.Range(1, 100) gives 1 to 99, so a rollP of 30 chooses the roll in 30
            // of 99 cases. The roll ignores distance and leaves minAtkDistance at 0.
            int p = UnityEngine.Random.Range(1, 100);
            if (weaponDataDict["roll"].IsCanShoot() && p <= robotTypeData.rollP)
            {
                return "roll";
            }
        }
        //手雷
        if (weaponDataDict.ContainsKey("grenade") && weaponDataDict["grenade"].skillInfo.atkDistance * weaponDataDict["grenade"].skillInfo.atkDistance >= targetDistanceSqr)
        {
            int p = UnityEngine.Random.Range(1, 100);
            if (weaponDataDict["grenade"].IsCanShoot() && p <= robotTypeData.grenadeP)
            {
                minAtkDistance = weaponDataDict["grenade"].skillInfo.atkDistance;
                return "grenade";
            }
        }
        // Otherwise this picks the longest-reaching usable weapon that still reaches the target;
        // "roll" is not excluded and can win on range. Ties keep whichever entry came first in
        // dictionary order.
        foreach (AIWeaponData weaponData in weaponDataDict.Values)
        {
            if (weaponData.itemID != "grenade" && weaponData.IsCanShoot() && weaponData.skillInfo.atkDistance * weaponData.skillInfo.atkDistance >= targetDistanceSqr)
            {
                if (useItemID == string.Empty)
                {
                    useItemID = weaponData.itemID;
                    minAtkDistance = weaponData.skillInfo.atkDistance;
                }
                else
                {
                    if (weaponData.skillInfo.atkDistance > weaponDataDict[useItemID].skillInfo.atkDistance)
                    {
                        useItemID = weaponData.itemID;
                        minAtkDistance = weaponData.skillInfo.atkDistance;
                    }
                }
            }
        }
        // An empty string means nothing can reach the target this time.
        return useItemID;
    }

    /// <summary>
    /// 找出射程范围内最近的人
    /// </summary>
    Role SearchRoleTargetRole(float viewDistacne, out float minDistance)
    {
        // -1 marks "none found yet", since real squared distances are never negative. viewDistacne
        // is already squared.
        minDistance = -1;
        Role role = null;
        foreach (PlayerActor playerActor in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (playerActor != null)
            {
                float distanceSqrt = (myTransform.position - playerActor.myTransform.position).sqrMagnitude;
                if (distanceSqrt <= viewDistacne)
                {
                    if (minDistance == -1)
                    {
                        minDistance = distanceSqrt;
                        role = playerActor;
                    }
                    else
                    {
                        if (distanceSqrt < minDistance)
                        {
                            minDistance = distanceSqrt;
                            role = playerActor;
                        }
                    }
                }
            }
        }

        if (GameMain.Instance.localPlayerActor != null)
        {
            float distanceSqrt = (myTransform.position - GameMain.Instance.localPlayerActor.myTransform.position).sqrMagnitude;
            // The local player must be strictly inside the view range, while the other roles may
            // sit exactly on its edge. Later groups replace an earlier pick only when strictly
            // closer, so on a tie the earlier group wins.
            if (distanceSqrt < viewDistacne)
            {
                if (minDistance == -1)
                {
                    minDistance = distanceSqrt;
                    role = GameMain.Instance.localPlayerActor;
                }
                else
                {
                    if (distanceSqrt < minDistance)
                    {
                        minDistance = distanceSqrt;
                        role = GameMain.Instance.localPlayerActor;
                    }
                }
            }
        }

        foreach (AIActor aiActor in GameMain.Instance.aiActorDict.Values)
        {
            if (aiActor != null && aiActor != this)
            {
                // A bot hidden in grass can be seen only by a bot in the same patch; players are
                // not filtered by grass here.
                if (aiActor.GrassID != -1)
                {
                    if (GrassID != aiActor.GrassID)
                    {
                        continue;
                    }
                }

                float distanceSqrt = (myTransform.position - aiActor.myTransform.position).sqrMagnitude;
                if (distanceSqrt <= viewDistacne)
                {
                    if (minDistance == -1)
                    {
                        minDistance = distanceSqrt;
                        role = aiActor;
                    }
                    else
                    {
                        if (distanceSqrt < minDistance)
                        {
                            minDistance = distanceSqrt;
                            role = aiActor;
                        }
                    }
                }
            }
        }

        return role;
    }

    private void CheckBuffByHit(int skillID, string key)
    {
        // OnTriggerEnter passes key "1", which must appear among the skill's comma-separated
        // buffTakeEffect tokens.
        if (IsByHitBuff(skillID, key))
        {
            InitBuffInfoData(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).buffID);
        }
    }

    private void InitBuffInfoData(string buffID)
    {
        if (!string.IsNullOrEmpty(buffID))
        {
            string[] bufs = buffID.Split(',');
            for (int i = 0; i < bufs.Length; i++)
            {
                if (hitBufDict.ContainsKey(bufs[i]))
                {
                    continue;
                }
            }
        }
    }

    void RemoveHitBuffData()
    {
        // Ends the hit buff by clearing its timer and flag; BufferLogic calls this when the timer
        // runs out.
        hitBuffTime = 0;
        isInHitBuffState = false;
    }


    bool IsByHitBuff(int skillID, string key)
    {
        // Matches whole tokens only: "1,3" contains "1", but "11" does not.
        if (!string.IsNullOrEmpty(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).buffTakeEffect))
        {
            string[] effects = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).buffTakeEffect.Split(',');
            if (effects.Contains(key))
            {
                return true;
            }
        }
        return false;
    }

    void OnOpenFire()
    {
        actor.OpenMuzzleEffect(roleData.skillID);

        int index = 0;
        // Baseball bat combo steps map to bullet index 0 to 2 by their offset from
        // ATK_BASEBALLBAT_0; every other action uses 0.
        if (actor.curAction >= EnumRoleAction.ATK_BASEBALLBAT_0 && actor.curAction <= EnumRoleAction.ATK_BASEBALLBAT_2)
        {
            index = (int)actor.curAction - (int)EnumRoleAction.ATK_BASEBALLBAT_0;
        }

        // A charge is spent only when ShootBullet reports success, and from currentUseWeaponID,
        // which FindRole or ReadyOpenFireRPC set before the animation began.
        if (Singleton<SkillManager>.Instance.ShootBullet(actor.muzzle, bulletDir, this, index))
        {
            weaponDataDict[currentUseWeaponID].Shoot();
        }
    }

    void OnOpenFireOver()
    {
        // A Brave bot re-checks the safe zone after each attack; every bot goes back to Idel.
        if (robotTypeData.type == EnumRobotType.Brave)
        {
            isCheckPoison = true;
        }
        InitIdel();
    }

    void ReadyOpenFireLoc(Vector3 dir, SkillInfoData skillInfo, float distance, Vector3 targetPos)
    {
        // Stored as the grenade blast centre used later by GrenadeHurtLogic.
        roleData.scopePosition = targetPos;
        agent.isStopped = true;
        //设定当前的方向
        bulletDir = CurrentBulletDir(dir, distance);
        roleData.skillID = skillInfo.id;
        // Only agentObj is rotated; Move copies this rotation onto the model on the same frame.
        agentObj.transform.rotation = Quaternion.LookRotation(bulletDir);

        action = EnumAIAction.Attack;
        actor.SetAction(skillInfo.action);
        actor.ShowCurWeaponModel(skillInfo.itemId, roleData.sex, false);

        attackCDTime = 0;
    }

    public void ReadyOpenFireRPC(Vector3 dir, string useWeaponID, float distance, Vector3 targetPos)
    {
        // Set first so OnOpenFire spends the right weapon. A useWeaponID missing from
        // weaponDataDict throws KeyNotFoundException.
        currentUseWeaponID = useWeaponID;
        SkillInfoData skillInfo = weaponDataDict[useWeaponID].skillInfo;

        bulletDir = CurrentBulletDir(dir, distance);
        roleData.skillID = skillInfo.id;
        // The model is rotated directly, because Move does not run on non-local copies.
        actor.myTransform.rotation = Quaternion.LookRotation(bulletDir);

        action = EnumAIAction.Attack;
        actor.SetAction(skillInfo.action);
        actor.ShowCurWeaponModel(skillInfo.itemId, roleData.sex, false);
    }

    Vector3 CurrentBulletDir(Vector3 dir, float distance)
    {
        float k = robotTypeData.deviation_k;
        float b = robotTypeData.deviation_b;
        // Spread in degrees grows with distance: k 0.5, b 2 and distance 10 give 7, and Next(-7,
        // 7) returns -7 to 6. The direction is turned by that amount around the vertical axis. A
        // negative spread makes Next throw ArgumentOutOfRangeException.
        int deviationValue = (int)(k * distance + b);
        System.Random rd = new System.Random();
        float deviation = rd.Next(-deviationValue, deviationValue);
        Vector3 newDir = Quaternion.AngleAxis(deviation, Vector3.up) * dir;
        return newDir;
    }

    /// <summary>
    /// 前翻滚逻辑
    /// </summary>
    public override void InitRollLogic(int range)
    {
        // Starts the roll that RollLogic then advances for 0.66 seconds.
        actor.SetAction(EnumRoleAction.ROLL);
        isRoll = true;
        rollTime = 0;
        rollRange = range;
    }

    public override void RollLogic(float deltaTime)
    {
        if (isRoll)
        {
            rollTime += deltaTime;
            // After 0.66 seconds the roll ends and the bot returns to Idel. The agent's object is
            // moved to where the roll stopped and agentObj's rotation is matched to the model, so
            // the next Move does not pull the bot back.
            if (rollTime <= 0.66f)
            {//前翻滚过程中 处于physics.simulate==false状态，故转交给SimpleMove来控制移动   SimpleMove不受physics.simulate控制
                RollMove();
            }
            else
            {
                isRoll = false;
                action = EnumAIAction.Idel;
                actor.SetAction(EnumRoleAction.IDLE);
                agent.transform.position = myTransform.position;
                agentObj.transform.rotation = actor.myTransform.rotation;
                
            }
        }
    }

    public override void BufferLogic(float delatTime)
    {
        // hitBuffTime counts down only while the buff state is on, and the buff is cleared once
        // the timer reaches 0.
        if (isInHitBuffState)
        {
            hitBuffTime -= delatTime;
            if (hitBuffTime <= 0)
            {
                RemoveHitBuffData();
            }
        }
    }

    void RollMove()
    {
        // Moves at rollRange / 0.66 units per second along bulletDir, so range 3 gives about 4.55
        // units per second and the roll covers about its range in its 0.66 seconds.
        ac.SimpleMove(rollRange / 0.66f * bulletDir.normalized);
    }
}
