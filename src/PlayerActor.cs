/*
 * Controls one player character, either in a Photon room or in a local mode where
 * PlayerData.Instance.isAIModel is set. The owning client turns joystick events into movement,
 * rolls and shots, while remote copies follow the state received in OnPhotonSerializeView. The
 * owner also streams the state of the AI actors listed in aiIdList, and remote copies apply it to
 * matching entries of GameMain's aiActorDict. Hits from bullets, grenades, bazookas and the poison
 * ring go through HurtLogic or the poison checks, which either send an HP refresh or start death
 * handling in ExitGame, which hands this player's AI to another player. Awake must run first,
 * since it builds roleData and subscribes the callbacks that OnDestroy removes.
 */
using System.Collections.Generic;

using UnityEngine;

using EldaTec;

public class PlayerActor : Role
{
	/// <summary>
	/// Time spent outside the safe region. It grows by 0.1 per poison check, drops by hurtTime each
	/// time poison damage lands, and is reset to zero whenever the player is back inside.
	/// </summary>
	private float _elapsedTime;

	/// <summary>
	/// Seconds the overhead role info has been visible since the last hit; ShowRoleInfoLogic hides
	/// it once this reaches 5.
	/// </summary>
	public float showRoleInfoTime;

	/// <summary>
	/// Collects frame time so that CheckPoisonLogic runs its ring test at most once per 0.1 seconds
	/// of collected time.
	/// </summary>
	private float _poisonTime;

	/// <summary>
	/// On the owner, copied from the transform when the stream is written. On remote copies, it is
	/// the received target that FixedUpdate moves toward; a received Vector3.zero hides the object.
	/// </summary>
	public Vector3 curPos = Vector3.zero;

	/// <summary>
	/// The model rotation received on remote copies, which FixedUpdate blends toward.
	/// </summary>
	public Quaternion curRotation = Quaternion.identity;

	public Transform myTransform;

	/// <summary>
	/// Set by CheckPoisonLogic; while this is true, DoPoisonRingHurtLogic deals no damage.
	/// </summary>
	private bool isInSafeRegion = true;

	private float costTime;

	/// <summary>
	/// Ids of the AI actors whose state this player writes into its stream. AllotAIActorLoc adds
	/// ids here when this player takes over the AI of a player who died.
	/// </summary>
	public List<int> aiIdList = new List<int>();

	/// <summary>
	/// Ids of AI actors driven by another client, which the owner moves toward their received pose
	/// in FixedUpdate. AllotAIActorLoc removes ids from here when they are taken over.
	/// </summary>
	public List<int> otherAiIdList = new List<int>();

	/// <summary>
	/// Aim mode for the next shot; ReadyOpenFire reads it once and then resets it to Forward.
	/// </summary>
	public EnumAttackDir opModel = EnumAttackDir.Forward;

	/// <summary>
	/// InitData must run first, because the branches below and InitKillInfoData read roleData. The
	/// owning client, or the local AI mode, gets the joystick listeners, the camera and the normal
	/// skill. Other clients register this actor by id in serverPlayerActorDict and hide its role
	/// info until a hit shows it. Every copy hooks the fire callbacks, so each client fires its own
	/// bullets when the animation calls back.
	/// </summary>
	private void Awake()
	{
		myTransform = base.transform;
		InitData();
		if (PlayerData.Instance.isAIModel || base.photonView.isMine)
		{
			AddCallbackListner();
			GameMain.Instance.cameraFollow.InitCamera(base.transform);
			GameMain.Instance.InitNormalSkill(this);
		}
		else
		{
			InitServerRoleData();
			roleInfo.gameObject.SetActive(false);
			isShowRoleInfo = false;
		}
		InitKillInfoData();
		GameMain.Instance.RefreshAliveNum(0);
		actor.OnOpenFireCallback += OnOpenFire;
		actor.OnOpenFireOverCallback += OnOpenFireOver;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Removing any old entry first lets a re-created actor with the same id replace it, where
	/// Dictionary.Add alone would throw on the duplicate key.
	/// </summary>
	private void InitServerRoleData()
	{
		if (GameMain.Instance.serverPlayerActorDict.ContainsKey(roleData.id))
		{
			GameMain.Instance.serverPlayerActorDict.Remove(roleData.id);
		}
		GameMain.Instance.serverPlayerActorDict.Add(roleData.id, this);
	}

	/// <summary>
	/// Gives this id a fresh, empty kill-info list, removing first so that a repeated id does not
	/// throw.
	/// </summary>
	private void InitKillInfoData()
	{
		if (GameMain.Instance.killInfoDict.ContainsKey(roleData.id))
		{
			GameMain.Instance.killInfoDict.Remove(roleData.id);
		}
		GameMain.Instance.killInfoDict.Add(roleData.id, new List<string>());
	}

	public void SetActorWeaponModel(string itemId)
	{
		actor.SetActorWeaponModel(itemId, roleData.sex);
	}

	/// <summary>
	/// The joystick events are static and outlive this object, so each subscription here must be
	/// undone by RemoveCallbackListener; OnDestroy calls it for the local player.
	/// </summary>
	private void AddCallbackListner()
	{
		Joystick.OnJoystickHolding += OnJoystickHolding;
		Joystick.OnJoystickMoveStart += OnJoystickMoveStart;
		Joystick.OnJoystickMoveEnd += OnJoystickMoveEnd;
		Joystick.OnJoystickPress += OnJoystickPress;
	}

	/// <summary>
	/// Also unhooks the actor fire callbacks, so this one call undoes everything Awake subscribed
	/// on the owner.
	/// </summary>
	public void RemoveCallbackListener()
	{
		Joystick.OnJoystickHolding -= OnJoystickHolding;
		Joystick.OnJoystickMoveStart -= OnJoystickMoveStart;
		Joystick.OnJoystickMoveEnd -= OnJoystickMoveEnd;
		Joystick.OnJoystickPress -= OnJoystickPress;
		actor.OnOpenFireCallback -= OnOpenFire;
		actor.OnOpenFireOverCallback -= OnOpenFireOver;
	}

	/// <summary>
	/// The sex comes from var1 of the item data for the selected model. In networked play, the id
	/// is the PhotonView viewID. The nickname is the part before the comma when the owner's
	/// NickName splits into exactly two parts: "Name,7" gives "Name", while "Name" or "a,b,c" is
	/// kept whole. In local AI mode, the id is fixed at 9999.
	/// </summary>
	private void InitData()
	{
		roleData = new RoleData();
		roleData.initData((RoleSex)Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.modelID).var1);
		roleData.isAI = false;
		if (!PlayerData.Instance.isAIModel)
		{
			roleData.id = base.photonView.viewID;
			string[] nameParts = base.photonView.owner.NickName.Split(',');
			if (nameParts != null && nameParts.Length == 2)
			{
				roleData.nickName = nameParts[0];
			}
			else
			{
				roleData.nickName = base.photonView.owner.NickName;
			}
		}
		else
		{
			roleData.id = 9999;
			roleData.nickName = PlayerData.Instance.nickName;
		}
		roleInfo.nameLabel.text = roleData.nickName;
		roleInfo.RefeshHp(roleData.propDict[RolePropKey.Hp]);
		// The owner writes the trimmed name back to its Photon player. Death handling in HurtLogic
		// and DoPoisonRingHurtLogic later finds players by comparing this NickName with
		// roleData.nickName.
		if (!PlayerData.Instance.isAIModel && base.photonView.isMine)
		{
			base.photonView.owner.NickName = roleData.nickName;
		}
	}

	/// <summary>
	/// Looks for a direct child of the actor model with this clone name and destroys it; if no such
	/// child exists, nothing happens.
	/// </summary>
	public void RemoveSniperInfrared()
	{
		if (actor.myTransform.Find("Weapon_Gun_SniperRifle_RedThread(Clone)") != null)
		{
			UnityEngine.Object.Destroy(actor.myTransform.Find("Weapon_Gun_SniperRifle_RedThread(Clone)").gameObject);
		}
	}

	public void SetOpenFireOpModel(EnumAttackDir op)
	{
		opModel = op;
	}

	/// <summary>
	/// The direction is the model's forward by default, the joystick direction in Joystick mode, or
	/// the stored bulletDir in Enemy mode. The shot is applied locally, and the bullet sound plays
	/// for every skill but 6000. In networked play, the same direction, skill, scope position and
	/// sniper range go to the other clients, so their copy of this player fires too.
	/// </summary>
	public void ReadyOpenFire(Vector3 joyDir)
	{
		if (actor != null)
		{
			Vector3 fireDir = actor.myTransform.forward;
			if (opModel == EnumAttackDir.Joystick)
			{
				fireDir = joyDir;
			}
			else if (opModel == EnumAttackDir.Enemy)
			{
				fireDir = bulletDir;
			}
			// Resetting before firing means that a mode set through SetOpenFireOpModel applies to
			// one shot only.
			opModel = EnumAttackDir.Forward;
			ReadyOpenFireLoc(fireDir, roleData.skillID);
			if (roleData.skillID != 6000)
			{
				Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Singleton<DataManager>.Instance.skillInfoList.GetData(roleData.skillID).bulletSfx);
			}
			if (!PlayerData.Instance.isAIModel)
			{
				base.photonView.RPC("ReadyOpenFireRPC", PhotonTargets.Others, fireDir, roleData.skillID, roleData.scopePosition, (float)roleData.sniperRange);
			}
		}
	}

	/// <summary>
	/// Runs on the actor's fire callback. The last ShootBullet argument is the current action's
	/// offset from ATK_BASEBALLBAT_0; for example, the enum value right after it gives 1.
	/// </summary>
	private void OnOpenFire()
	{
		actor.OpenMuzzleEffect(roleData.skillID);
		Singleton<SkillManager>.Instance.ShootBullet(actor.muzzle, bulletDir, this, (int)actor.curAction - (int)EnumRoleAction.ATK_BASEBALLBAT_0);
	}

	private void OnOpenFireOver()
	{
	}

	/// <summary>
	/// This method and the three below only forward to other clients by RPC. The matching handlers
	/// further down look the AI up by id.
	/// </summary>
	public void AIDoRollLogicLoc(int aiID, string itemID, Vector3 dir)
	{
		base.photonView.RPC("AIDoRollLogicLocRPC", PhotonTargets.Others, aiID, itemID, dir);
	}

	/// <summary>
	/// this != null uses Unity's overloaded equality, which is false once the object is destroyed,
	/// so a destroyed actor sends no RPC.
	/// </summary>
	public void AIOnOpenFire(int aiID, Vector3 vec, string useWeaponID, float distance, Vector3 targetPos)
	{
		if (this != null)
		{
			base.photonView.RPC("AIOnOpenFireRPC", PhotonTargets.Others, aiID, vec, useWeaponID, distance, targetPos);
		}
	}

	public void AIExitGame(int aiID, int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "notoxic circle")
	{
		if (this != null)
		{
			base.photonView.RPC("AIExitGameRPC", PhotonTargets.Others, aiID, killerID, skillID, hitSTR, killName);
		}
	}

	public void AIRefreshHp(int aiID, int hp)
	{
		if (this != null)
		{
			base.photonView.RPC("AIRefreshHpRPC", PhotonTargets.Others, aiID, hp);
		}
	}

	private void OnJoystickPress(Joystick joystick)
	{
	}

	public void ShowSKillAssist(int skillID)
	{
		GameMain.Instance.ShowSkillAssist(myTransform.position, skillID);
	}

	/// <summary>
	/// Any hold of any joystick first interrupts supply through GameMain. Only the move stick on
	/// the owning client moves the player, and a roll or the sniper start pose blocks the move.
	/// Idle and healing actions switch to RUN, while other actions keep playing during the move.
	/// The stick axis is normalized and mapped from x/y onto the ground x/z: (0.3, 0.4) becomes
	/// (0.6, 0, 0.8).
	/// </summary>
	private void OnJoystickHolding(Joystick joystick)
	{
		GameMain.Instance.InterruptionSupply();
		if (joystick.joystickType != EnumJoystickType.Move || (!PlayerData.Instance.isAIModel && !base.photonView.isMine))
		{
			return;
		}
		if (actor.curAction == EnumRoleAction.ROLL || actor.curAction == EnumRoleAction.ATK_SNIPER_START)
		{
			return;
		}
		if (actor.curAction == EnumRoleAction.IDLE || (actor.curAction >= EnumRoleAction.CURE && actor.curAction <= EnumRoleAction.CURE_END))
		{
			actor.SetAction(EnumRoleAction.RUN);
		}
		Vector2 joystickAxis = joystick.joystickAxis;
		Vector2 moveAxis = new Vector2(joystickAxis.x, joystickAxis.y);
		moveAxis.Normalize();
		Vector3 dir = new Vector3(moveAxis.x, 0f, moveAxis.y);
		Move(dir);
	}

	/// <summary>
	/// Uses the same ownership, roll and sniper filters as holding, and also keeps any action from
	/// CAST to CAST_END instead of switching it to RUN.
	/// </summary>
	private void OnJoystickMoveStart(Joystick joystick)
	{
		GameMain.Instance.InterruptionSupply();
		if (joystick.joystickType == EnumJoystickType.Move && (PlayerData.Instance.isAIModel || base.photonView.isMine) && actor.curAction != EnumRoleAction.ROLL && actor.curAction != EnumRoleAction.ATK_SNIPER_START && (actor.curAction < EnumRoleAction.CAST || actor.curAction > EnumRoleAction.CAST_END))
		{
			actor.SetAction(EnumRoleAction.RUN);
		}
	}

	/// <summary>
	/// Has no ownership check. Releasing the move stick returns any action to IDLE except the
	/// sniper start pose.
	/// </summary>
	private void OnJoystickMoveEnd(Joystick joystick)
	{
		if (joystick.joystickType == EnumJoystickType.Move && actor.curAction != EnumRoleAction.ATK_SNIPER_START)
		{
			actor.SetAction(EnumRoleAction.IDLE);
		}
	}

	/// <summary>
	/// Receiving side of ReadyOpenFire. The sender's scope position and sniper range are stored
	/// first, since GrenadeHurtLogic reads scopePosition from roleData.
	/// </summary>
	[PunRPC]
	public void ReadyOpenFireRPC(Vector3 vec, int skillID, Vector3 _scopePosition, float _sniperRange)
	{
		roleData.scopePosition = _scopePosition;
		roleData.sniperRange = _sniperRange;
		ReadyOpenFireLoc(vec, skillID);
	}

	/// <summary>
	/// Shared by the local path and the RPC path. It records the skill, stores bulletDir, turns the
	/// model to face it and shows the skill's weapon. Skills with atkRange 4 start a roll of
	/// atkRangeVar units instead of an attack action, and RollMove later moves along the same
	/// bulletDir.
	/// </summary>
	private void ReadyOpenFireLoc(Vector3 vec, int skillID)
	{
		roleData.skillID = skillID;
		SkillInfoData data = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
		bulletDir = vec;
		actor.myTransform.rotation = Quaternion.LookRotation(bulletDir);
		actor.ShowCurWeaponModel(data.itemId, roleData.sex, true);
		if (data.atkRange == 4)
		{
			InitRollLogic(data.atkRangeVar);
		}
		else
		{
			actor.SetAction(data.action);
		}
	}

	/// <summary>
	/// Writes the list count. Then, for each id, it writes a 1 followed by six values (id, action,
	/// HP, position, rotation, durability), or a lone 0 if that AI is no longer in aiActorDict.
	/// ReadAIData depends on exactly this order, and the flag keeps the stream aligned after an AI
	/// is removed.
	/// </summary>
	private void WriteAIData(PhotonStream stream)
	{
		int count = aiIdList.Count;
		stream.SendNext(count);
		foreach (int aiId in aiIdList)
		{
			if (GameMain.Instance.aiActorDict.ContainsKey(aiId))
			{
				stream.SendNext(1);
				AIActor aiActor = GameMain.Instance.aiActorDict[aiId];
				stream.SendNext(aiId);
				stream.SendNext((int)aiActor.actor.curAction);
				stream.SendNext((int)aiActor.roleData.propDict[RolePropKey.Hp]);
				stream.SendNext(aiActor.actor.myTransform.position);
				stream.SendNext(aiActor.actor.myTransform.rotation);
				stream.SendNext((int)aiActor.roleData.propDict[RolePropKey.Durability]);
			}
			else
			{
				stream.SendNext(0);
			}
		}
	}

	/// <summary>
	/// All six values are read even when the id is unknown on this client, so the entries after it
	/// stay aligned. The action and pose are applied to the AI, and its HP bar is refreshed only
	/// when the HP differs.
	/// </summary>
	private void ReadAIData(PhotonStream stream)
	{
		int count = (int)stream.ReceiveNext();
		for (int i = 0; i < count; i++)
		{
			int present = (int)stream.ReceiveNext();
			if (present != 1)
			{
				continue;
			}
			int aiId = (int)stream.ReceiveNext();
			EnumRoleAction action = (EnumRoleAction)(int)stream.ReceiveNext();
			int hp = (int)stream.ReceiveNext();
			Vector3 position = (Vector3)stream.ReceiveNext();
			Quaternion rotation = (Quaternion)stream.ReceiveNext();
			int durability = (int)stream.ReceiveNext();
			if (!GameMain.Instance.aiActorDict.ContainsKey(aiId))
			{
				continue;
			}
			AIActor aiActor = GameMain.Instance.aiActorDict[aiId];
			aiActor.actor.SetAction(action);
			aiActor.actor.prvAction = action;
			aiActor.curPos = position;
			aiActor.curRotation = rotation;
			if (hp != (int)aiActor.roleData.propDict[RolePropKey.Hp])
			{
				aiActor.roleData.propDict[RolePropKey.Hp] = hp;
				aiActor.roleInfo.RefeshHp(aiActor.roleData.propDict[RolePropKey.Hp]);
			}
		}
	}

	/// <summary>
	/// Skipped entirely in local AI mode. The owner writes action, HP, position, model rotation and
	/// durability, then the AI block; receivers must read the same values in the same order.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (PlayerData.Instance.isAIModel)
		{
			return;
		}
		if (stream.isWriting)
		{
			curPos = myTransform.position;
			curRotation = actor.myTransform.rotation;
			stream.SendNext((int)actor.curAction);
			stream.SendNext((int)roleData.propDict[RolePropKey.Hp]);
			stream.SendNext(myTransform.position);
			stream.SendNext(actor.myTransform.rotation);
			stream.SendNext((int)roleData.propDict[RolePropKey.Durability]);
			WriteAIData(stream);
			return;
		}
		EnumRoleAction action = (EnumRoleAction)(int)stream.ReceiveNext();
		// HP is held as EncryptInt; the bar is refreshed only when the received value differs from
		// the stored one.
		EvroLio.RuntimeDataProtection.EncryptInt hp = (int)stream.ReceiveNext();
		if (hp != roleData.propDict[RolePropKey.Hp])
		{
			roleData.propDict[RolePropKey.Hp] = hp;
			roleInfo.RefeshHp(roleData.propDict[RolePropKey.Hp]);
		}
		actor.SetAction(action);
		actor.prvAction = action;
		curPos = (Vector3)stream.ReceiveNext();
		curRotation = (Quaternion)stream.ReceiveNext();
		// A changed durability refreshes the count on the button of the item in
		// weaponIconStateDict slot 6, if that button exists.
		EvroLio.RuntimeDataProtection.EncryptInt durability = (int)stream.ReceiveNext();
		if (durability != roleData.propDict[RolePropKey.Durability])
		{
			string key = roleData.weaponIconStateDict[6];
			if (roleData.uiButtonDict.ContainsKey(key))
			{
				roleData.uiButtonDict[key].RefreshNum((int)durability);
			}
		}
		// A position of exactly Vector3.zero hides this copy, and any other position shows it
		// again.
		if (curPos == Vector3.zero)
		{
			if (base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(false);
			}
		}
		else if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		ReadAIData(stream);
	}

	public override void OnLeftRoom()
	{
	}

	/// <summary>
	/// HurtLogic sends this to all clients, so each of them applies the same damage through
	/// GameMain.RefreshHp.
	/// </summary>
	[PunRPC]
	private void RefreshHpRPC(int id, int skillID, int hp, string hitSTR, bool isHit = false)
	{
		GameMain.Instance.RefreshHp(id, skillID, hp, hitSTR, isHit);
	}

	/// <summary>
	/// ExitGame sends this to the other clients so that each one passes the death to
	/// GameMain.RefreshRoomPlayers.
	/// </summary>
	[PunRPC]
	public void RefreshRoomPlayersRPC(int killerID, string killName, string nickName, string skillName = "")
	{
		GameMain.Instance.RefreshRoomPlayers(killerID, killName, nickName, skillName);
	}

	/// <summary>
	/// The client that resolved a fatal hit sends this to the client whose NickName matches the
	/// victim, so the victim runs ExitGame on its own machine.
	/// </summary>
	[PunRPC]
	private void ExitGameRPC(int killerID, int skillID, string hitSTR, string killName)
	{
		ExitGame(killerID, skillID, hitSTR, killName);
	}

	/// <summary>
	/// These AI handlers do nothing for ids missing from this client's aiActorDict, such as an AI
	/// already removed as killed.
	/// </summary>
	[PunRPC]
	private void AIDoRollLogicLocRPC(int aiID, string itemID, Vector3 dir)
	{
		if (GameMain.Instance.aiActorDict.ContainsKey(aiID))
		{
			GameMain.Instance.aiActorDict[aiID].DoRollLogicRPC(itemID, dir);
		}
	}

	[PunRPC]
	private void AIOnOpenFireRPC(int aiID, Vector3 vec, string useWeaponID, float distance, Vector3 targetPos)
	{
		if (GameMain.Instance.aiActorDict.ContainsKey(aiID))
		{
			GameMain.Instance.aiActorDict[aiID].ReadyOpenFireRPC(vec, useWeaponID, distance, targetPos);
		}
	}

	[PunRPC]
	private void AIExitGameRPC(int aiID, int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "notoxic circle")
	{
		if (GameMain.Instance.aiActorDict.ContainsKey(aiID))
		{
			GameMain.Instance.aiActorDict[aiID].AIExitGameRPC(killerID, skillID, hitSTR, killName);
		}
	}

	[PunRPC]
	private void AIRefreshHpRPC(int aiID, int hp)
	{
		if (GameMain.Instance.aiActorDict.ContainsKey(aiID))
		{
			GameMain.Instance.aiActorDict[aiID].AIRefreshHpRPC(hp);
		}
	}

	/// <summary>
	/// Clients that receive this only rewrite masterID; they do not add the AI to aiIdList.
	/// </summary>
	[PunRPC]
	private void AllotAIActorRPC(int oriMasterID, int newMasterID)
	{
		AllotAIActorLoc(oriMasterID, newMasterID);
	}

	/// <summary>
	/// Moves every AI whose masterID equals oriMasterID to newMasterID. With isMaster true, this
	/// client also starts driving them: each one is marked local, reset through ResetMaster, added
	/// to aiIdList once, and dropped from otherAiIdList, so FixedUpdate stops blending its
	/// position.
	/// </summary>
	private void AllotAIActorLoc(int oriMasterID, int newMasterID, bool isMaster = false)
	{
		foreach (AIActor aiActor in GameMain.Instance.aiActorDict.Values)
		{
			if (aiActor.roleData.masterID != oriMasterID)
			{
				continue;
			}
			aiActor.roleData.masterID = newMasterID;
			if (!isMaster)
			{
				continue;
			}
			if (!aiIdList.Contains(aiActor.roleData.id))
			{
				aiActor.isLocAI = true;
				aiActor.ResetMaster();
				aiIdList.Add(aiActor.roleData.id);
			}
			if (otherAiIdList.Contains(aiActor.roleData.id))
			{
				otherAiIdList.Remove(aiActor.roleData.id);
			}
		}
	}

	/// <summary>
	/// Received by the one player a dying player picked. That player takes the dead player's AI
	/// under localPlayerActor's id, not this actor's, because the RPC arrives on the dead player's
	/// view. It then tells everyone else the new master.
	/// </summary>
	[PunRPC]
	private void GetAllotAIActorRPC(int oriMasterID)
	{
		AllotAIActorLoc(oriMasterID, GameMain.Instance.localPlayerActor.roleData.id, true);
		base.photonView.RPC("AllotAIActorRPC", PhotonTargets.Others, oriMasterID, GameMain.Instance.localPlayerActor.roleData.id);
	}

	/// <summary>
	/// Marks this player dead and drops a box with its items and armor durability, if it has
	/// either. It zeroes the HP bar, logs the hit text, shakes the camera for grenade deaths and
	/// shows the defeat result. The message names the killer and skill when killerID is nonzero,
	/// and shows the generic death text otherwise. The RPC to others is sent before leaving the
	/// room and destroying the object, which would end this view.
	/// </summary>
	private void ExitGame(int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "notoxic circle")
	{
		GameMain.Instance.umDeadWay = skillID;
		roleData.isDead = true;
		if (roleData.itemNumDict.Count > 0 || (int)roleData.Durability > 0)
		{
			GameMain.Instance.DropBoxMasterClient(myTransform.position, roleData.itemNumDict, (int)roleData.Durability);
		}
		roleInfo.RefeshHp(0);
		if (hitSTR != string.Empty)
		{
			roleData.hitLogList.Add(hitSTR);
		}
		if (skillID != 0 && Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).itemId == "grenade")
		{
			GameMain.Instance.PlayCameraShake();
		}
		GameMain.Instance.GameResult(false, killName);
		GameMain.Instance.RefreshAliveNum(1);
		string skillName = string.Empty;
		if (killerID != 0)
		{
			SkillInfoData data = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
			skillName = data.name;
			GameMain.Instance.ShowKillInfo(string.Format(Localization.Get("IDS_DES_KILL_REMINDER"), killName, roleData.nickName, Localization.Get(skillName)));
			Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(data.bulletHitSfx);
		}
		else
		{
			GameMain.Instance.ShowKillInfo(string.Format(Localization.Get("IDS_DES_DIE_WAY"), roleData.nickName));
		}
		base.photonView.RPC("RefreshRoomPlayersRPC", PhotonTargets.Others, killerID, killName, roleData.nickName, skillName);
		PhotonNetwork.LeaveRoom();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The model faces the move direction only while idle, running or casting, so other actions
	/// keep their facing. Speed is the integer MoveSpeed times MoveSpeedPercent; for example, 5 and
	/// 1.2 give 6.
	/// </summary>
	private void Move(Vector3 dir)
	{
		if (actor.curAction == EnumRoleAction.IDLE || actor.curAction == EnumRoleAction.RUN || actor.curAction == EnumRoleAction.CASTING)
		{
			actor.myTransform.rotation = Quaternion.LookRotation(dir);
		}
		ac.SimpleMove(dir * ((int)roleData.MoveSpeed * (float)roleData.MoveSpeedPercent));
		GameMain.Instance.MoveSkillAssist(myTransform.position);
	}

	/// <summary>
	/// The check runs once per 0.1 s collected and keeps the remainder, so 0.13 leaves 0.03. The
	/// player is outside when a ring exists (maxRing is nonzero) and the squared distance to the
	/// ring centre is at least CurScale squared, which compares distances without a square root.
	/// Coming back inside resets the exposure timer.
	/// </summary>
	private void CheckPoisonLogic()
	{
		if (_poisonTime >= 0.1f)
		{
			_poisonTime -= 0.1f;
			if (Singleton<PoisonRingManager>.Instance != null)
			{
				float distanceSqr = (myTransform.position - Singleton<PoisonRingManager>.Instance.bPosSpr.transform.position).sqrMagnitude;
				if (Singleton<PoisonRingManager>.Instance.maxRing != 0 && distanceSqr >= Singleton<PoisonRingManager>.Instance.CurScale * Singleton<PoisonRingManager>.Instance.CurScale)
				{
					GameMain.Instance.ShowPoisonEffect();
					isInSafeRegion = false;
				}
				else
				{
					GameMain.Instance.HidePoisonEffect();
					isInSafeRegion = true;
					_elapsedTime = 0f;
				}
				Singleton<PoisonRingManager>.Instance.RefreshPoisonDistanceInfo(myTransform.position);
				DoPoisonRingHurtLogic();
			}
		}
		_poisonTime += Time.deltaTime;
	}

	/// <summary>
	/// Called once per poison check, so _elapsedTime grows by 0.1 per call. When it reaches
	/// hurtTime, hurtValue is taken from HP and hurtTime is subtracted; a hurtTime of 1 gives one
	/// hit per ten checks. The HP bar shows no value below zero. At zero HP in networked play, the
	/// first player with a different NickName is asked to take over this player's AI, and then
	/// ExitGame runs with the poison name as the killer.
	/// </summary>
	private void DoPoisonRingHurtLogic()
	{
		if (isInSafeRegion)
		{
			return;
		}
		if (_elapsedTime >= Singleton<PoisonRingManager>.Instance.bigRingInfoData.hurtTime)
		{
			_elapsedTime -= Singleton<PoisonRingManager>.Instance.bigRingInfoData.hurtTime;
			roleData.propDict[RolePropKey.Hp] -= Singleton<PoisonRingManager>.Instance.bigRingInfoData.hurtValue;
			if ((int)GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp] < 0)
			{
				GameMain.Instance.localPlayerActor.roleInfo.RefeshHp(0);
			}
			else
			{
				GameMain.Instance.localPlayerActor.roleInfo.RefeshHp(GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp]);
			}
			if (!roleData.isDead && (int)roleData.propDict[RolePropKey.Hp] <= 0)
			{
				if (!PlayerData.Instance.isAIModel)
				{
					foreach (PhotonPlayer player in PhotonNetwork.playerList)
					{
						if (player.NickName != roleData.nickName)
						{
							base.photonView.RPC("GetAllotAIActorRPC", player, roleData.id);
							break;
						}
					}
				}
				ExitGame(0, 0, string.Empty, Localization.Get("IDS_NAME_POISON"));
			}
		}
		_elapsedTime += 0.1f;
	}

	/// <summary>
	/// Acts only when this is the local player. Every player and AI within 3 units of pos is hurt,
	/// with its distance, and its info bar is shown. AI that are killed are collected first and
	/// removed from aiActorDict after the loop, since a dictionary cannot change during
	/// enumeration. The kill and alive counts are then refreshed and game over is checked.
	/// </summary>
	public override void BazookaHurtLogic(int skillID, Vector3 pos)
	{
		if (GameMain.Instance.localPlayerActor != this)
		{
			return;
		}
		bool anyHit = false;
		SkillInfoData data = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
		foreach (PlayerActor player in GameMain.Instance.serverPlayerActorDict.Values)
		{
			if (player == null)
			{
				continue;
			}
			float distance = Vector3.Distance(pos, player.myTransform.position);
			if (!(distance > 3f))
			{
				player.isShowRoleInfo = true;
				player.showRoleInfoTime = 0f;
				player.roleInfo.gameObject.SetActive(true);
				player.HurtLogic(roleData, skillID, distance);
				anyHit = true;
			}
		}
		List<int> killedIds = new List<int>();
		foreach (AIActor aiActor in GameMain.Instance.aiActorDict.Values)
		{
			if (aiActor == null)
			{
				continue;
			}
			float distance = Vector3.Distance(pos, aiActor.myTransform.position);
			if (!(distance > 3f))
			{
				aiActor.isShowRoleInfo = true;
				aiActor.showRoleInfoTime = 0f;
				aiActor.roleInfo.gameObject.SetActive(true);
				if (aiActor.HurtLogic(roleData, skillID, distance))
				{
					killedIds.Add(aiActor.roleData.id);
				}
			}
		}
		if (killedIds.Count > 0)
		{
			anyHit = true;
			foreach (int killedId in killedIds)
			{
				GameMain.Instance.aiActorDict.Remove(killedId);
			}
			GameMain.Instance.RefreshKillNumber();
			GameMain.Instance.RefreshAliveNum(0);
			GameMain.Instance.CheckGameOver();
		}
		if (anyHit)
		{
			GameMain.Instance.UMSetCurHitData(data.itemId);
		}
	}

	/// <summary>
	/// Follows the same flow as BazookaHurtLogic, but the centre is roleData.scopePosition and the
	/// radius is the skill's atkRangeVar. AI kills are also added to grenadeKillNum.
	/// </summary>
	public override void GrenadeHurtLogic(int skillID)
	{
		if (GameMain.Instance.localPlayerActor != this)
		{
			return;
		}
		bool anyHit = false;
		SkillInfoData data = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
		int atkRangeVar = data.atkRangeVar;
		foreach (PlayerActor player in GameMain.Instance.serverPlayerActorDict.Values)
		{
			if (player == null)
			{
				continue;
			}
			float distance = Vector3.Distance(roleData.scopePosition, player.myTransform.position);
			if (!(distance > atkRangeVar))
			{
				player.isShowRoleInfo = true;
				player.showRoleInfoTime = 0f;
				player.roleInfo.gameObject.SetActive(true);
				player.HurtLogic(roleData, skillID, distance);
				anyHit = true;
			}
		}
		List<int> killedIds = new List<int>();
		foreach (AIActor aiActor in GameMain.Instance.aiActorDict.Values)
		{
			if (aiActor == null)
			{
				continue;
			}
			float distance = Vector3.Distance(roleData.scopePosition, aiActor.myTransform.position);
			if (!(distance > atkRangeVar))
			{
				aiActor.isShowRoleInfo = true;
				aiActor.showRoleInfoTime = 0f;
				aiActor.roleInfo.gameObject.SetActive(true);
				if (aiActor.HurtLogic(roleData, skillID, distance))
				{
					killedIds.Add(aiActor.roleData.id);
				}
			}
		}
		if (killedIds.Count > 0)
		{
			anyHit = true;
			PlayerData.Instance.grenadeKillNum += killedIds.Count;
			foreach (int killedId in killedIds)
			{
				GameMain.Instance.aiActorDict.Remove(killedId);
			}
			GameMain.Instance.RefreshKillNumber();
			GameMain.Instance.RefreshAliveNum(0);
			GameMain.Instance.CheckGameOver();
		}
		if (anyHit)
		{
			GameMain.Instance.UMSetCurHitData(data.itemId);
		}
	}

	/// <summary>
	/// Ignores stopped bullets and the shooter's own bullets. Bullets fired under skill 3005 go to
	/// DoBazookaBullet at the bullet's position instead of normal hit handling. Damage is computed
	/// here only when the local player is the shooter or the master of the shooting AI; otherwise
	/// only the effect and the info bar are shown. The bullet is deactivated in every case that
	/// reaches the end.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		Bullet bullet = other.transform.GetComponent<Bullet>();
		if (bullet == null || bullet.isStop)
		{
			return;
		}
		Role role = bullet.sender;
		if (role == null || role == this)
		{
			return;
		}
		if (role.roleData.skillID == 3005)
		{
			Singleton<SkillManager>.Instance.DoBazookaBullet(bullet, bullet.transform.position);
			return;
		}
		Singleton<SkillManager>.Instance.PlayEffectHit(myTransform.position);
		if (GameMain.Instance.localPlayerActor != this)
		{
			isShowRoleInfo = true;
			showRoleInfoTime = 0f;
			roleInfo.gameObject.SetActive(true);
		}
		if (role.roleData.isAI && role.roleData.masterID == GameMain.Instance.localPlayerActor.roleData.id)
		{
			// True when the victim is the local player itself, being hit by an AI it drives.
			// HurtLogic then runs ExitGame directly instead of sending ExitGameRPC.
			bool isAtkMySelf = role.roleData.masterID == roleData.id;
			HurtLogic(role.roleData, bullet.skillID, 0f, isAtkMySelf, bullet.comboCount);
		}
		else if (role.roleData.id == GameMain.Instance.localPlayerActor.roleData.id)
		{
			GameMain.Instance.UMSetCurHitData(Singleton<DataManager>.Instance.skillInfoList.GetData(bullet.skillID).itemId);
			HurtLogic(role.roleData, bullet.skillID, 0f, false, bullet.comboCount);
		}
		bullet.gameObject.SetActive(false);
	}

	/// <summary>
	/// For a non-combo skill, atk is a single number. For a combo skill, it is a comma list indexed
	/// by comboCount, and a count past the end falls back to the first entry: "10,15,20" with combo
	/// 1 gives 15, and with combo 5 gives 10.
	/// </summary>
	public void HurtLogic(RoleData data, int skillID, float distance = 0f, bool isAtkMySelf = false, int comboCount = 0)
	{
		SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
		int atk = 0;
		int baseDamage = 0;
		if (skillInfo.isCombo == 0)
		{
			atk = int.Parse(skillInfo.atk);
		}
		else
		{
			string[] atkValues = skillInfo.atk.Split(',');
			if (comboCount < atkValues.Length)
			{
				atk = int.Parse(atkValues[comboCount]);
			}
			else
			{
				atk = int.Parse(atkValues[0]);
			}
		}
		baseDamage = atk;
		// Grenade damage falls linearly from atk at the centre to grenade_damage_min at
		// atkRangeVar. With atk 100, min 20, range 5 and distance 2, damage is (1 - 0.4) * 80 + 20
		// = 68.
		if (skillInfo.itemId == "grenade")
		{
			int minDamage = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("grenade_damage_min");
			baseDamage = (int)((1f - distance / skillInfo.atkRangeVar) * (atk - minDamage)) + minDamage;
		}
		int damage = baseDamage;
		// Armor in slot 6 absorbs the var2 share of the damage from durability. If the durability
		// covers that share, HP takes the rest: 100 damage at 0.5 with 80 durability leaves 30
		// durability and 50 HP damage. Otherwise the armor breaks: with 30 durability, damage is
		// 100 - 30 + 15 = 85, durability becomes 0, and the local player also clears the armor
		// slot.
		if ((int)roleData.Durability > 0 && roleData.weaponIconStateDict[6] != string.Empty)
		{
			string armorId = roleData.weaponIconStateDict[6];
			float absorbRate = float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[armorId].var2);
			if ((int)roleData.Durability - baseDamage * absorbRate < 0f)
			{
				damage = baseDamage - (int)roleData.Durability + (int)((int)roleData.Durability * (1f - absorbRate));
				roleData.Durability = 0;
				GameMain.Instance.RefreshDurability(roleData.id, armorId, 0);
				if (GameMain.Instance.localPlayerActor == this)
				{
					GameMain.Instance.ClearWeaponData(armorId, 6);
				}
			}
			else
			{
				damage = (int)(baseDamage * (1f - absorbRate));
				GameMain.Instance.RefreshDurability(roleData.id, armorId, (int)roleData.Durability - (int)(baseDamage * absorbRate));
			}
		}
		// Only a living victim is processed. A fatal hit calls ExitGame directly when
		// self-inflicted or in local AI mode. In networked play, it instead hands the victim's AI
		// to the killer (the AI's master if the killer is an AI), broadcasts the handover, and
		// sends ExitGameRPC to the victim's client, found by NickName. A non-fatal hit is sent to
		// all clients, or applied locally in AI mode.
		if (!roleData.isDead)
		{
			if ((int)roleData.propDict[RolePropKey.Hp] - damage <= 0)
			{
				// A fatal hit from skill 6000 whose attacker id matches the local player also
				// counts toward grenadeKillNum.
				if (skillID == 6000 && GameMain.Instance.localPlayerActor != null && GameMain.Instance.localPlayerActor.roleData.id == data.id)
				{
					PlayerData.Instance.grenadeKillNum++;
				}
				if (isAtkMySelf)
				{
					if (!PlayerData.Instance.isAIModel)
					{
						foreach (PhotonPlayer player in PhotonNetwork.playerList)
						{
							if (player.NickName != roleData.nickName)
							{
								base.photonView.RPC("GetAllotAIActorRPC", player, roleData.id);
								break;
							}
						}
					}
					ExitGame(data.id, skillID, string.Empty, data.nickName);
				}
				else if (!PlayerData.Instance.isAIModel)
				{
					AllotAIActorLoc(roleData.id, data.isAI ? data.masterID : data.id, true);
					base.photonView.RPC("AllotAIActorRPC", PhotonTargets.Others, roleData.id, data.isAI ? data.masterID : data.id);
					foreach (PhotonPlayer player in PhotonNetwork.playerList)
					{
						if (player.NickName == roleData.nickName)
						{
							base.photonView.RPC("ExitGameRPC", player, data.id, skillID, string.Empty, data.nickName);
							break;
						}
					}
				}
				else
				{
					ExitGame(data.id, skillID, string.Empty, data.nickName);
				}
			}
			else if (!PlayerData.Instance.isAIModel)
			{
				base.photonView.RPC("RefreshHpRPC", PhotonTargets.All, roleData.id, skillID, damage, string.Empty, true);
			}
			else
			{
				GameMain.Instance.RefreshHp(roleData.id, skillID, damage, string.Empty, true);
			}
		}
	}

	/// <summary>
	/// Paused once the result screen shows; inside FixedUpdate, Time.deltaTime returns the fixed
	/// step. Remote copies glide toward the received pose: position only when it is more than 0.3
	/// units off, at a rate scaled by MoveSpeed, and rotation at twice that rate. The owner does
	/// the same for the AI in otherAiIdList (position only for AI it is not master of) and runs the
	/// poison checks. In local AI mode, only the poison checks run. The roll and info-bar timers
	/// run on every copy.
	/// </summary>
	private void FixedUpdate()
	{
		if (GameMain.Instance.isShowResult)
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		if (!PlayerData.Instance.isAIModel)
		{
			if (!base.photonView.isMine)
			{
				if (Vector3.Distance(myTransform.position, curPos) > 0.3f)
				{
					myTransform.position = Vector3.Lerp(myTransform.position, curPos, deltaTime * (int)roleData.MoveSpeed);
				}
				actor.myTransform.rotation = Quaternion.Lerp(actor.myTransform.rotation, curRotation, deltaTime * (int)roleData.MoveSpeed * 2f);
			}
			else
			{
				foreach (int otherAiId in otherAiIdList)
				{
					if (!GameMain.Instance.aiActorDict.ContainsKey(otherAiId))
					{
						continue;
					}
					AIActor aiActor = GameMain.Instance.aiActorDict[otherAiId];
					if (roleData.id != aiActor.roleData.masterID && Vector3.Distance(aiActor.myTransform.position, aiActor.curPos) > 0.3f)
					{
						aiActor.myTransform.position = Vector3.Lerp(aiActor.myTransform.position, aiActor.curPos, deltaTime * (int)aiActor.roleData.MoveSpeed);
					}
					aiActor.actor.myTransform.rotation = Quaternion.Lerp(aiActor.actor.myTransform.rotation, aiActor.curRotation, deltaTime * (int)aiActor.roleData.MoveSpeed * 2f);
				}
				CheckPoisonLogic();
			}
		}
		else
		{
			CheckPoisonLogic();
		}
		RollLogic(deltaTime);
		ShowRoleInfoLogic(deltaTime);
	}

	/// <summary>
	/// Hits reset showRoleInfoTime to zero, so the bar hides 5 seconds after the latest hit.
	/// </summary>
	private void ShowRoleInfoLogic(float deltaTime)
	{
		if (isShowRoleInfo)
		{
			showRoleInfoTime += deltaTime;
			if (showRoleInfoTime >= 5f)
			{
				isShowRoleInfo = false;
				roleInfo.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Starts a roll of range units, which RollLogic keeps moving for 0.66 s.
	/// </summary>
	public override void InitRollLogic(int range)
	{
		actor.SetAction(EnumRoleAction.ROLL);
		isRoll = true;
		rollTime = 0f;
		rollRange = range;
	}

	/// <summary>
	/// Moves the roll on each step until more than 0.66 s has passed, then ends it and returns to
	/// IDLE.
	/// </summary>
	public override void RollLogic(float deltaTime)
	{
		if (isRoll)
		{
			rollTime += deltaTime;
			if (rollTime <= 0.66f)
			{
				RollMove();
			}
			else
			{
				isRoll = false;
				actor.SetAction(EnumRoleAction.IDLE);
			}
		}
	}

	/// <summary>
	/// The speed is range divided by the duration, so the roll covers about range units; range 4
	/// gives about 6.06 units per second along bulletDir.
	/// </summary>
	private void RollMove()
	{
		ac.SimpleMove(rollRange / 0.66f * bulletDir.normalized);
	}

	/// <summary>
	/// The local player removes both the joystick and the fire listeners, since the static joystick
	/// events would otherwise keep calling a destroyed object. Other copies only ever hooked the
	/// fire callbacks. The GameMain null check covers the case where it is already gone.
	/// </summary>
	private void OnDestroy()
	{
		if (GameMain.Instance != null && GameMain.Instance.localPlayerActor == this)
		{
			RemoveCallbackListener();
		}
		else if (actor != null)
		{
			actor.OnOpenFireCallback -= OnOpenFire;
			actor.OnOpenFireOverCallback -= OnOpenFireOver;
		}
	}
}
