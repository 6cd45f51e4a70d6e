/*
 * Runs one match scene as a Photon-networked controller. It spawns the local player, the robot
 * actors, the map items and the poison-ring centres, then routes match events such as drops,
 * pickups, hits, durability changes, kills and disconnections. Most event methods come in pairs: a
 * public entry point calls the matching Loc method directly in AI mode, or sends a PUN RPC whose
 * handler calls that same Loc method on the other clients. Item drops go to the master client,
 * which assigns map ids and broadcasts the spawn. Shared state lives in mapCellDict, aiActorDict,
 * serverPlayerActorDict, killInfoDict and localPlayerActor. Awake settles the AI-mode flag and the
 * ring data; Start must then spawn the local player before any robot is created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvroLio;
using EvroLio.Utils;
using System;
using EvroLio.RuntimeDataProtection;
using UnityEngine.UI;
using EldaTec;
using DG.Tweening;

/// <summary>
/// Derives from Photon.MonoBehaviour for the photonView used by every RPC call below. RPCs are sent
/// by method-name string, so renaming a [PunRPC] method silently breaks its callers.
/// </summary>
public class GameMain : Photon.MonoBehaviour
{
	/// <summary>
	/// Cached scene instance. Unity's overloaded null check treats a destroyed instance as null, so
	/// the getter then searches the scene again.
	/// </summary>
	private static GameMain _instance;
	public static GameMain Instance
	{
		get
		{
			if (_instance != null)
			{
				return _instance;
			}
			// FindObjectOfType returns null when no GameMain is active, and the next access
			// repeats the search.
			_instance = (GameMain)FindObjectOfType(typeof(GameMain));
			return _instance;
		}
	}

	/// <summary>
	/// Spawn points for players, collected once on first access and never refreshed afterwards.
	/// </summary>
	private List<PlayerBirthInfo> _posSlots;
	public List<PlayerBirthInfo> posSlots
	{
		get
		{
			if (null == _posSlots)
			{
				List<PlayerBirthInfo> infoList = new List<PlayerBirthInfo>();
				// The true argument includes inactive children, so disabled spawn markers are
				// still used.
				PlayerBirthInfo[] birthInfo = this.playerPosRoot.GetComponentsInChildren<PlayerBirthInfo>(true);
				foreach(PlayerBirthInfo info in birthInfo)
				{
					infoList.Add(info);
				}
				_posSlots = infoList;
			}
			return _posSlots;
		}
	}

	/// <summary>
	/// Spawn points under aiPlayerPosRoot. Robots of type Insidious use these, and
	/// GetRandomSafeRegionPos and SetGrassPosSlots read and narrow them.
	/// </summary>
	private List<PlayerBirthInfo> _grassPosSlots;
	public List<PlayerBirthInfo> grassPosSlots
	{
		get
		{
			if (null == _grassPosSlots)
			{
				List<PlayerBirthInfo> infoList = new List<PlayerBirthInfo>();
				PlayerBirthInfo[] birthInfo = this.aiPlayerPosRoot.GetComponentsInChildren<PlayerBirthInfo>(true);
				foreach(PlayerBirthInfo info in birthInfo)
				{
					infoList.Add(info);
				}

				_grassPosSlots = infoList;
			}
			return _grassPosSlots;
		}

		// Replacing the list with null makes the next get rebuild it from the hierarchy. Any
		// non-null list is kept as it is.
		set{
			this._grassPosSlots = value;
		}
	}

	/// <summary>
	/// Seeded shuffle of posSlots, filled by InitPlayerRole. The local player takes slots from the
	/// end and ordinary robots take them by index from the start.
	/// </summary>
	private List<PlayerBirthInfo> realPosSlots = new List<PlayerBirthInfo>();

	/// <summary>
	/// Item spawn points, cached as an array on first access, inactive ones included.
	/// </summary>
	private ItemPosInfo[] _itemSlots;
	public ItemPosInfo[] itemSlots
	{
		get
		{
			if (null == _itemSlots)
			{
				_itemSlots = this.itemPosRoot.GetComponentsInChildren<ItemPosInfo>(true);
			}
			return _itemSlots;
		}
	}

	/// <summary>
	/// Bottom-left corner of the cancel-skill image in screen coordinates, computed once in
	/// InitData as the image centre minus half of cancelSkillSize.
	/// </summary>
	private Vector2 _cancelSkillPos;
	public Vector2 cancelSkillPos
	{
		get{
			return this._cancelSkillPos;
		}
		set{
			this._cancelSkillPos = value;
		}
	}

	private Vector2 _cancelSkillSize;
	public Vector2 cancelSkillSize
	{
		get{
			return this._cancelSkillSize;
		}
		set{
			this._cancelSkillSize = value;
		}
	}

	public Transform playerRoot;
	public UIGameResult uiGameResult;

	public GameObject goodsRoot;
	public GameObject poisonEffect;
	public GameObject bulletRoot;
	public GameObject killTipsRoot;
	public GameObject killInfoPrefab;

	public Image cancelSkill;
	public SmallMap smallMap;
	public CureInfo cureInfo;
	public GameObject playerPosRoot;
	public GameObject aiPlayerPosRoot;
	public GameObject itemPosRoot;
	public GameObject spot;
	public PlayerActor localPlayerActor;
	public SkillAssist skillAssist;
	public CameraFollow cameraFollow;
	public Camera uiCamera;

	public bool isCameraShake = false;//当前是否是震动状态
	public CameraShakeEffect cameraShakeEffect;//震动效果类
	public CameraStretch cameraStretch;//大招效果类

	public int killNum = 0;

	public GameObject netReconnected;
	public Text netReconnectedText;

	/// <summary>
	/// rank, isWin and killName keep the last values passed to GameResult.
	/// </summary>
	private int rank = 0;
	private bool isWin = false;
	/// <summary>
	/// Largest participant count seen during the match, shown as "/N" next to the alive count.
	/// RefreshAliveNum only ever raises it, and the robot-creation paths set it.
	/// </summary>
	private int maxPlayerNum = 0;

	/// <summary>
	/// Set by GameResult so the result screen opens only once per match.
	/// </summary>
	public bool isShowResult = false;
	public bool isPressSkill = false;
	public int umDeadWay = 0;

	public Text playerNumText;
	public Text aliveNumText;
	public Text killNumText;

	public List<GameObject> skillIconList = new List<GameObject>();

	public Text pingLabelText;
	public Image pingIcon;

	/// <summary>
	/// Starts at 1 so the very first Update already refreshes the ping display and drains one kill
	/// message.
	/// </summary>
	private float elapsedTime = 1f;

	public Shader translucentShader;
	public Shader invisibleShader;

	private string killName = string.Empty;

	/// <summary>
	/// Per-item counters filled by UMSetCurUseWeaponData and UMSetCurHitData, and cleared by
	/// ClearData.
	/// </summary>
	public Dictionary<string, int> umWeaponUseDict = new Dictionary<string, int>();
	public Dictionary<string, int> umHitDict = new Dictionary<string, int>();

	/// <summary>
	/// Kill-message label objects in creation order. HideKillInfo destroys the oldest one.
	/// </summary>
	public Queue<GameObject> killInfoLabelQuene = new Queue<GameObject>();

	/// <summary>
	/// Remote players keyed by role id. RefreshHp and RefreshDurabilityLoc ignore ids that are
	/// missing here.
	/// </summary>
	public Dictionary<int, PlayerActor> serverPlayerActorDict = new Dictionary<int, PlayerActor>();

	/// <summary>
	/// Killer role id mapped to the nicknames of that killer's victims. The list length is the
	/// killer's kill count.
	/// </summary>
	public Dictionary<int, List<string>> killInfoDict = new Dictionary<int, List<string>>();
	
	/// <summary>
	/// Every spawned map item keyed by its id. Removal, box opening and drop id allocation all
	/// depend on these keys.
	/// </summary>
	public Dictionary<int, MapCell> mapCellDict = new Dictionary<int, MapCell>();

	/// <summary>
	/// Robots keyed by id, where each id is the robot's index plus roomPlayerCount. Its Count feeds
	/// the alive number, the rank and the game-over checks.
	/// </summary>
	public Dictionary<int, AIActor> aiActorDict = new Dictionary<int, AIActor>();

	public UISkillInfo uiSkillInfo;

	/// <summary>
	/// Kill messages waiting to be displayed. Update shows at most one per second.
	/// </summary>
	private Queue<string> killInfoQuene = new Queue<string>();

	/// <summary>
	/// Only one DelayShowSuperGod invoke is pending at a time while this flag is set.
	/// </summary>
	private bool isShowSuperGold = false;
	private Queue<string> superGodQuene = new Queue<string>();

	/// <summary>
	/// Order matters here. Robot names are drawn first, then AI mode is decided, then the ring
	/// lists are cleared before InitPoisonRingData appends to them.
	/// </summary>
	void Awake()
	{
		Singleton<GameLogicManager>.Instance.isShowGoogleAD = false;
		InitAIPlayerInRoom();

		if (!PlayerData.Instance.isAIModel)
		{
			// With no room, or with the local player alone in it, the match falls back to AI mode
			// and takes the offline code paths from here on.
			if(PhotonNetwork.room == null || PhotonNetwork.room.PlayerCount == 1)
			{
				PlayerData.Instance.isAIModel = true;
			}
		}	
		// The PoisonRingManager singleton can outlive the scene, so earlier centres are cleared
		// before this match's centres are appended.
		if (Singleton<PoisonRingManager>.Instance != null && Singleton<PoisonRingManager>.Instance.bigPosList.Count > 0)
		{
			Singleton<PoisonRingManager>.Instance.bigPosList.Clear();
		}
		HideCureInfo();
		InitPoisonRingData();
		this.isCameraShake = false;
		this.cameraFollow = Camera.main.GetComponent<CameraFollow>();
		this.cameraShakeEffect = Camera.main.GetComponent<CameraShakeEffect>();
		// This subscription is removed again in ClearData.
		this.cameraShakeEffect.OnShakeStopCallback += StopCameraShake;
		this.cameraStretch = Camera.main.GetComponent<CameraStretch>();
	}

	/// <summary>
	/// Fills aiNameList with robotNum distinct random nicknames. A repeated name is discarded and
	/// drawn again, so the loop ends only if the name pool holds at least robotNum distinct names.
	/// A robotNum of zero leaves the list empty.
	/// </summary>
	private void InitAIPlayerInRoom()
	{
		PlayerData.Instance.aiNameList.Clear();
		while (PlayerData.Instance.aiNameList.Count < PlayerData.Instance.robotNum)
		{
			string robotNickName = Singleton<DataManager>.Instance.GetRandomRobotNickName();

			if (!PlayerData.Instance.aiNameList.Contains(robotNickName))
			{
				PlayerData.Instance.aiNameList.Add(robotNickName);
			}

		}
	}

	// Use this for initialization
	void Start ()
	{
		// Must run after Awake has settled isAIModel. InitData spawns localPlayerActor and
		// realPosSlots, and both robot initialisers read them.
		isShowResult = false;
		PlayerData.Instance.enterGameTime = Utils.GetTimeStamp(true);
		InitData();
		InitMapData();
		if(PlayerData.Instance.isAIModel)
		{
			
			InitAIActorData();
			// The offline match total is every robot plus the local player. For example, 9 robots
			// give a total of 10.
			maxPlayerNum = aiActorDict.Count + 1;
			Dictionary<string,object> eventParams = new Dictionary<string, object>();
			eventParams.Add("isAI",true);
			AnalyticsWrapper.Instance.LogEvent(Const.um_ai_model,eventParams);
		}
		else
		{
			
			// In network mode each client creates only its own share of the robots and announces
			// them. Robots owned by other clients arrive through GenerateCrossAIActorDataRPC.
			InitCrossAIActorData();
			if (PhotonNetwork.isMasterClient)
			{
				Dictionary<string,object> eventParams = new Dictionary<string, object>();
				eventParams.Add("isAI",false);
				AnalyticsWrapper.Instance.LogEvent(Const.um_ai_model,eventParams);
			}
			if (!PlayerData.Instance.isAIModel && PhotonNetwork.isMasterClient)
			{
				Dictionary<string,object> eventParams = new Dictionary<string, object>();
				eventParams.Add("num",PhotonNetwork.room.PlayerCount);
				AnalyticsWrapper.Instance.LogEvent(Const.um_room_num,eventParams);
			}
			// This counts only robots known so far. GenerateCrossAIActorDataRPC and
			// RefreshAliveNum raise the figure as more robots arrive.
			maxPlayerNum = PhotonNetwork.room.PlayerCount + aiActorDict.Count;
			playerNumText.text = "/" + maxPlayerNum;
		}
	}

	private void OnDestroy()
	{
		// 当离开当前场景的时候，如果音频播放器存在就清空音频列表，停止音频的播放
		if (null != Singleton<SoundManager>.Instance)
		{
			Singleton<SoundManager>.Instance.StopAudioSFX();
		}
	}

	/// <summary>
	/// Only ever declares a win. The network case wins when humans in the room plus robots number 1
	/// or fewer, for example 1 human and 0 robots. The offline case wins once aiActorDict is empty.
	/// </summary>
	public void CheckGameOver()
	{
		if (!PlayerData.Instance.isAIModel)
		{
			if (PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount + aiActorDict.Count <= 1)
			{
				GameResult(true);
			}	
		}
		else
		{
			if (aiActorDict.Count == 0)
			{
				GameResult(true);
			}
		}
	}

	/// <summary>
	/// Stops the running and background sounds without touching any match state.
	/// </summary>
	public void ResetGame()
	{
		Singleton<SoundManager>.Instance.StopAudioPlayerRunSFX();
		Singleton<SoundManager>.Instance.StopAuioBGM();
	}

	void Update ()
	{
		elapsedTime += Time.deltaTime;
		if (elapsedTime >= 1.0f)
		{
			// Subtracting 1 instead of resetting keeps the leftover time, so the period does not
			// drift. For example, 0.98 + 0.05 triggers a tick and leaves 0.03. A long frame still
			// produces only one tick.
			elapsedTime -= 1f;
			GetPingInfo();

			// 检测局内玩家击杀信息的队列中是否还有数据未处理
			// 有的话取出来执行击杀数据的展示
			if (killInfoQuene.Count > 0)
			{
				DelayShowKillInfo(killInfoQuene.Dequeue());
			}
		}
	}

	/// <summary>
	/// 触发相机震动
	/// </summary>
	public void PlayCameraShake(){
		this.isCameraShake = true;
		cameraShakeEffect.StartShakeEffect();
	}

	/// <summary>
	/// 停止相机震动
	/// </summary>
	public void StopCameraShake(){
		this.isCameraShake = false;
	}

	/// <summary>
	/// 触发大招效果（相机拉近效果）
	/// </summary>
	public void PlayCameraStretch()
	{
		cameraStretch.PlayStretch();
	}

	/// <summary>
	/// 结束大招效果（相机恢复到原来的效果）
	/// </summary>
	public void RestoreCameraStretch()
	{
		cameraStretch.RestoreCamera();

	}

	/// <summary>
	/// When this client is the last human in a network match, it takes over robots mastered by
	/// others. Each adopted robot gets the local id as master, is marked local, has ResetMaster
	/// called, and is added to aiIdList. Adoption is skipped when the master id already appears in
	/// aiIdList.
	/// </summary>
	private void DoRobotAllotLogic()
	{
		if(!PlayerData.Instance.isAIModel && PhotonNetwork.room.PlayerCount == 1)
		{
			foreach (AIActor ai in aiActorDict.Values)
			{
				int masterID = ai.roleData.masterID;
				if(masterID != localPlayerActor.roleData.id)
				{
					if(!localPlayerActor.aiIdList.Contains(masterID))
					{
						ai.roleData.masterID = localPlayerActor.roleData.id;
						ai.isLocAI = true;
						ai.ResetMaster();
						localPlayerActor.aiIdList.Add(ai.roleData.id);
					}
					// A robot whose master is not local is dropped from otherAiIdList whether or
					// not it was adopted.
					if(localPlayerActor.otherAiIdList.Contains(ai.roleData.id))
						localPlayerActor.otherAiIdList.Remove(ai.roleData.id);
				}
			}
		}
	}

	/// <summary>
	/// PUN invokes this on clients still in the room. The local counters and the game-over check
	/// update first, then robots are reassigned, then the other clients are told to refresh.
	/// </summary>
	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		OnPlayerDroppedLoc();
		DoRobotAllotLogic();
		photonView.RPC("OnPlayerDroppedRPC", PhotonTargets.Others);
	}
	[PunRPC]
	void OnPlayerDroppedRPC()
	{
		OnPlayerDroppedLoc();
	}

	/// <summary>
	/// Repeated calls only rewrite the alive text and re-check the end of the match, and GameResult
	/// returns early once the result is showing.
	/// </summary>
	void OnPlayerDroppedLoc()
	{
		RefreshAliveNum(0);
		CheckGameOver();
	}

	[PunRPC]
	public void DropSkillMasterClientRPC(string itemId, Vector3 pos, int num, string subItemJson = "")
	{
		DropSkillMasterClientLoc(itemId,pos,num,subItemJson);
	}

	/// <summary>
	/// Intended to run on the master client, the one place drop ids are allocated, so every client
	/// agrees on them. The search starts at Count + 1 and climbs until it finds a free key. With
	/// keys {0, 1, 2, 5}, Count is 4, 5 is taken, so 6 is used.
	/// </summary>
	public void DropSkillMasterClientLoc(string itemId, Vector3 pos, int num, string subItemJson = "")
	{
		//优先用掉落数使用可以补全的id
		int id = mapCellDict.Count + 1;
		while (mapCellDict.ContainsKey(id))
		{
			id++;
			if (!mapCellDict.ContainsKey(id))
				break;
		}

		// The item is spawned locally first, with isDropItem true, and then broadcast with the
		// same id.
		PutItemToMapRPCLoc(id, itemId, pos, num, true, subItemJson);

		if(!PlayerData.Instance.isAIModel)
			photonView.RPC("PutItemToMapRPC", PhotonTargets.Others, id, itemId, pos, num, true, subItemJson);
	}

	/// <summary>
	/// Box contents arrive as JSON with an "item" table whose keys are "0", "1" and so on. Each
	/// entry drops at the lattice position with the same index, and entries beyond the available
	/// positions are skipped. For example, 3 entries and 2 positions drop only the first two. The
	/// box itself is removed even when itemJson is empty.
	/// </summary>
	public void OpenBoxMasterClient(int id, Vector3 pos, string itemJson)
	{
		if (mapCellDict.ContainsKey(id))
		{
			if (!string.IsNullOrEmpty(itemJson))
			{
				List<Vector3> dropItemPos = Utils.NieLatticeData(pos);

				Hashtable hs = FCJson.jsonDecode(itemJson) as Hashtable;
				Hashtable packBtnHs = hs["item"] as Hashtable;
				for (int key = 0; key < packBtnHs.Count; key++)
				{
					Hashtable bhs = packBtnHs[key.ToString()] as Hashtable;
					// Lookups use key.ToString() because the integer keys written by
					// DropBoxMasterClient come back as strings after the JSON round trip.
					if (bhs != null && key < dropItemPos.Count)
					{
						string dropItemId = bhs["id"] as string;
						int dropItemNum = (int)bhs["n"];

						if (PlayerData.Instance.isAIModel)
						{
							DropSkillMasterClientLoc(dropItemId, dropItemPos[key], dropItemNum, string.Empty);
						}
						else
						{
							photonView.RPC("DropSkillMasterClientRPC", PhotonTargets.MasterClient, dropItemId, dropItemPos[key], dropItemNum, string.Empty);
						}

					}
				}
			}
			RemoveItemToMap(id);
		}
	}

	[PunRPC]
	public void PutItemToMapRPC(int id, string itemId, Vector3 pos, int num, bool isDropItem, string itemJson = "")
	{
		PutItemToMapRPCLoc(id, itemId, pos, num, isDropItem, itemJson);
	}

	/// <summary>
	/// Spawns one map item from an id chosen elsewhere. The height is forced to a fixed value so
	/// every drop sits at the same level.
	/// </summary>
	void PutItemToMapRPCLoc(int id, string itemId, Vector3 pos, int num, bool isDropItem, string itemJson = "")
	{
		GameObject item = ResourceLoader.Load(Const.prefab_goods) as GameObject;
		GameObject goods = NGUITools.AddChild(goodsRoot.gameObject, item);
		pos = new Vector3(pos.x, 15.23f, pos.z);
		goods.transform.position = pos;
		MapCell mapCell = goods.GetComponent<MapCell>();

		mapCell.InitCellData(Singleton<DataManager>.Instance.itemDataList.itemDict[itemId], id, num, itemJson);
		// If the id is already registered, the new object still appears but is not tracked, so
		// RemoveItemToMapLoc cannot remove it.
		if (!mapCellDict.ContainsKey(mapCell.id))
		{
			mapCellDict.Add(mapCell.id, mapCell);
		}

		if (itemId == "grenade")
		{
			goods.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		}
		else if (itemId == "handgun")
		{
			goods.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		// Only dropped items take the brief deactivate and reactivate pass. Initial map items from
		// PutItemToMap pass false.
		if (isDropItem)
		{
			StartCoroutine(RestItemBoxCollider(goods));
		}
	}

	/// <summary>
	/// 运行时玩家被影响射击的时，掉落武器需要立即移动到身外，会被影响射击削中。
	/// 这样表现就没有问题（没有穿透问题）
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	IEnumerator RestItemBoxCollider(GameObject item)
	{
		// The item stays hidden for 0.1 seconds before reappearing.
		item.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		item.SetActive(true);
	}

	[PunRPC]
	public void RemoveItemToMapRPC(int id)
	{
		RemoveItemToMapLoc(id);
	}

	/// <summary>
	/// Unknown ids are ignored, so the local removal followed by the echoed RPC does no harm.
	/// </summary>
	void RemoveItemToMapLoc(int id)
	{
		if (mapCellDict.ContainsKey(id))
		{
			Destroy(mapCellDict[id].gameObject);
			mapCellDict.Remove(id);
		}
	}

	[PunRPC]
	void RefreshDurabilityRPC( int id, string itemId, int durability)
	{
		RefreshDurabilityLoc(id,itemId,durability);
	}

	/// <summary>
	/// Applies durability to the local player or to a known remote player. Slot 6 of
	/// weaponIconStateDict records the item id, and the item's button count is refreshed if the
	/// player holds it. Ids matching neither are ignored.
	/// </summary>
	void RefreshDurabilityLoc(int id,string itemId,int durability)
	{
		if (localPlayerActor.roleData.id == id)
		{
			localPlayerActor.roleData.Durability = durability;
			localPlayerActor.roleData.weaponIconStateDict[6] =  itemId;

			if (localPlayerActor.roleData.uiButtonDict.ContainsKey(itemId))
			{
				localPlayerActor.roleData.uiButtonDict[itemId].RefreshNum(durability);
			}
		}
		else
		{
			if (serverPlayerActorDict.ContainsKey(id))
			{
				serverPlayerActorDict[id].roleData.Durability = durability;
				serverPlayerActorDict[id].roleData.weaponIconStateDict[6] = itemId;
				if (serverPlayerActorDict[id].roleData.uiButtonDict.ContainsKey(itemId))
				{
					serverPlayerActorDict[id].roleData.uiButtonDict[itemId].RefreshNum(durability);
				}
			}
		} 
	}

	[PunRPC]
	 void GenerateCrossAIActorDataRPC(int id,int masterID, Vector3 pos, string name, int robotTypeId,string _weaponDataJson, int _robotLootType)
	{
		string weaponDataJson;
		GameObject prefab = ResourceLoader.Load(Const.prefab_ai_actor) as GameObject;
		prefab.transform.position = pos;
		GameObject aiObj = NGUITools.AddChild(playerRoot.gameObject, prefab);
		AIActor ai = aiObj.GetComponent<AIActor>();
		ai.robotLootType = _robotLootType;
		// The false flag separates this replica set-up from the owner's call in
		// InitCrossAIActorData, which passes true. The weapon JSON produced here is not used; the
		// owner's _weaponDataJson is applied instead.
		ai.InitAIData(id, name, pos, masterID, out weaponDataJson, false);
		ai.isLocAI = false;
		ai.roleInfo.gameObject.SetActive(false);

		RobotTypeData _robotTypeData = Singleton<DataManager>.Instance.robotTypeList.GetRobotTypeDataById(robotTypeId);
		if(_robotTypeData != null)
		{
			ai.robotTypeData = _robotTypeData;
		}

		// The "weapon" table is read by the string keys "0", "1" and so on, the same way as in
		// OpenBoxMasterClient.
		Hashtable hs = FCJson.jsonDecode(_weaponDataJson) as Hashtable;
		Hashtable packBtnHs = hs["weapon"] as Hashtable;
		for(int key = 0; key < packBtnHs.Count; key ++)
		{
			Hashtable bhs = packBtnHs[key.ToString()] as Hashtable;
			if(bhs != null)
			{
				string itemID = bhs["id"] as string;
				int num = (int)bhs["n"];
				Debug.LogError("itemID:" + itemID + ",num:" + num);

				ai.PushWeaponData(itemID, num);
			}
		}
		// Dictionary.Add throws if the same robot id arrives twice.
		aiActorDict.Add(id, ai);
		localPlayerActor.otherAiIdList.Add(id);
		// The total is recomputed as each replica arrives, so it grows until every client has
		// announced its robots.
		maxPlayerNum = PhotonNetwork.room.PlayerCount + aiActorDict.Count;
		RefreshAliveNum(0);
		RefreshKillNumber();
	 }

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{

	}

	/// <summary>
	/// Resets the per-match dictionaries, spawns the local player and measures the cancel-skill
	/// area before the image is hidden. The image must still be laid out when it is measured.
	/// </summary>
	void InitData()
	{
		PhotonManager.instance.curPhotonState = EnumPhotonState.Game;

		killInfoLabelQuene.Clear();
		serverPlayerActorDict.Clear();
		killInfoDict.Clear();
		mapCellDict.Clear();
		aiActorDict.Clear();

		InitSkillData();

		//设置角色
		InitPlayerRole();

		if (PlayerData.Instance.isViewSpot)
		{
			ShowHouseSpotLight();
		}
		cancelSkillSize = new Vector2(cancelSkill.rectTransform.rect.width, cancelSkill.rectTransform.rect.height);
		Vector3 screenPos = uiCamera.WorldToScreenPoint(this.cancelSkill.transform.position);
		// Example: an image centred on the screen at (900, 200) with size (120, 120) gives the
		// corner (840, 140).
		cancelSkillPos = new Vector2(screenPos.x - cancelSkillSize.x/2.0f,screenPos.y - cancelSkillSize.y/2.0f);
		this.cancelSkill.gameObject.SetActive(false);
		RefreshKillNumber();

		PlayerData.Instance.grenadeKillNum = 0;
		PlayerData.Instance.potionUseNum = 0;
	}

	void InitSkillData()
	{

	}

	/// <summary>
	/// Every client seeds System.Random with the same randomSpeed, so all clients shuffle the spawn
	/// slots identically. The local player then takes slot Count - 1 - roomPos. For example, with
	/// 10 slots, room position 0 takes slot 9 and position 2 takes slot 7.
	/// </summary>
	void InitPlayerRole()
	{
		System.Random random = new System.Random(PlayerData.Instance.randomSpeed);

		realPosSlots = Utils.ShuffleList(random, posSlots);

		#region 初始化主角角色
		GameObject role = null;
		string roleModel = Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.modelID).var2;
		if (!PlayerData.Instance.isAIModel)
		{
			// In network mode the model is created through PhotonNetwork.Instantiate, so other
			// clients see it. Offline it is a plain local instance, positioned afterwards.
			role = PhotonNetwork.Instantiate(roleModel, realPosSlots[(realPosSlots.Count - 1 - PlayerData.Instance.roomPos)].transform.position, Quaternion.identity, 0);
			role.transform.parent = playerRoot;
		}
		else
		{
			GameObject prefab= ResourceLoader.Load(roleModel) as GameObject;
			
			role = UITools.AddChild(playerRoot.gameObject,prefab);

		}
		role.name = PlayerData.Instance.nickName;
		localPlayerActor = role.GetComponent<PlayerActor>();
		localPlayerActor.actor.isWalkAudio = true;

		if (PlayerData.Instance.isAIModel)
		{
			localPlayerActor.transform.position = realPosSlots[(realPosSlots.Count - 1 - PlayerData.Instance.roomPos)].transform.position;
			localPlayerActor.transform.rotation = Quaternion.identity;
		}
		#endregion
	}

	/// <summary>
	/// Gives the actor its two default skills, fist in icon slot 0 and roll in slot 4, each with a
	/// count of 1. It must run only once per actor, because the Dictionary.Add calls throw on a
	/// second call.
	/// </summary>
	public void InitNormalSkill(PlayerActor playerActor)
	{
		string[] skills = { "fist", "roll" };
		int[] skillsPos = { 0, 4 };

		GameObject buttonObj = ResourceLoader.Load(Const.prefab_skill_button) as GameObject;
		int i = 0;
		foreach (string skillId in skills)
		{
			UISkillButton uiSkillButton = NGUITools.AddChild(this.uiSkillInfo.skillLayer.gameObject, buttonObj).GetComponent<UISkillButton>();;
			uiSkillButton.InitSkillInfo(skillId, uiSkillInfo.iconList[skillsPos[i]].transform.localPosition, Singleton<DataManager>.Instance.itemDataList.itemDict[skillId].stack, skillsPos[i], true);
			playerActor.roleData.itemNumDict.Add(skillId, 1);
			uiSkillButton.RefreshNum(1);
			playerActor.roleData.uiButtonDict.Add(skillId, uiSkillButton);
			playerActor.SetActorWeaponModel(skillId);
			playerActor.roleData.weaponIconStateDict[skillsPos[i]] = skillId;
			i++;
		}
	}

	/// <summary>
	/// Pass true after a disconnection so the player's callback listeners are detached before its
	/// object is destroyed.
	/// </summary>
	public void ClearData(bool isDisConnetion = false)
	{
		if (this.localPlayerActor != null)
		{
			if (isDisConnetion)
			{
				this.localPlayerActor.RemoveCallbackListener();
			}
			Destroy(this.localPlayerActor.gameObject);
		}

		this.umWeaponUseDict.Clear();
		this.umHitDict.Clear();
		this.killInfoDict.Clear();
		this.serverPlayerActorDict.Clear();
		// Removes the shake-stop handler added in Awake.
		if (this.cameraShakeEffect.OnShakeStopCallback != null)
		{
			this.cameraShakeEffect.OnShakeStopCallback -= this.StopCameraShake;
		}
	}

	/// <summary>
	/// Removes a held item's button and entries and empties its slot. The dictionary indexer throws
	/// if itemID is not held.
	/// </summary>
	public void ClearWeaponData( string itemID, int pos)
	{
		Destroy(localPlayerActor.roleData.uiButtonDict[itemID].gameObject);
		localPlayerActor.roleData.itemNumDict.Remove(itemID);
		localPlayerActor.roleData.uiButtonDict.Remove(itemID);
		localPlayerActor.roleData.weaponIconStateDict[pos] = string.Empty;
	}

	/// <summary>
	/// 本地移除物品
	/// </summary>
	/// <param name="id"></param>
	public void RemoveItemToMap(int id)
	{
		// Removes the item locally first, then asks the other clients to do the same in network
		// mode. Offline there is nobody to tell.
		RemoveItemToMapLoc(id);
		if(!PlayerData.Instance.isAIModel)
			photonView.RPC("RemoveItemToMapRPC", PhotonTargets.Others, id);
	}

	/// <summary>
	/// 初始化地图上的物品
	/// </summary>
	void InitMapData()
	{
		//初始化掉落物品的数据
		InitRefreshItemData();

		//初始化毒圈数据（用于打服）
		Singleton<PoisonRingManager>.Instance.StartPoisonRing();

	}

	/// <summary>
	/// Item layout comes entirely from the shared seed, so all clients build the same items with
	/// the same ids and no network traffic. The order of itemSlots and of the random draws must
	/// stay fixed, or the clients diverge.
	/// </summary>
	void InitRefreshItemData()
	{
		//初始化大乱斗随机数

		System.Random random = new System.Random(PlayerData.Instance.randomSpeed);
		// Ids count up from 0 over the slots that rolled a group. The id still advances when the
		// group then rolls an empty item id.
		int id = 0;
		foreach (ItemPosInfo itemPosInfo in this.itemSlots)
		{
			EnumRefreshID enumFreshID = itemPosInfo.refreshID;
			string groupId = GenerateRefreshGruopID(random, enumFreshID);
			if (groupId != string.Empty && groupId != "empty")
			{
				GenerateRefrehItem(itemPosInfo, random, id, groupId);
				id++;
			}
		}
	}

	/// <summary>
	/// 生成刷新组ID
	/// </summary>
	/// <returns>The refresh gruop I.</returns>
	/// <param name="random">Random.</param>
	/// <param name="id">Identifier.</param>
	string GenerateRefreshGruopID (System.Random random, EnumRefreshID id)
	{
		// Weighted pick. Weights [3, 1, 6] sum to 10 and a roll is made in 1..10. A roll of 4
		// fails against the running total 3 and passes at 4, giving group index 1. A weight sum of
		// 0 makes Next(1, 1) return 1, nothing matches, and an empty id comes back, so the slot
		// stays empty.
		string groupId = string.Empty;
		ItemRefreshIdData itemRefreshIdData = Singleton<DataManager>.Instance.itemRefreshIdList.itemRefreshIdDict [id];
		int sumWeight = 0;
		for (int i =  0; i < itemRefreshIdData.weight.Length; i++)
		{
			sumWeight += itemRefreshIdData.weight [i];
		}
		int sumR = random.Next (1, sumWeight + 1);
		int lastWeight = 0;
		for (int i =  0; i < itemRefreshIdData.weight.Length; i++)
		{
			lastWeight += itemRefreshIdData.weight [i];
			if (sumR <= lastWeight)
			{
				groupId = itemRefreshIdData.group [i];
				break;
			}
		}

		return groupId;
	}

	/// <summary>
	/// 根据刷新组ID，随机生成对应的物品
	/// </summary>
	/// <param name="groupId">Group identifier.</param>
	void GenerateRefrehItem (ItemPosInfo itemPosInfo, System.Random random, int id, string groupId)
	{
		string itemId = string.Empty;
		ItemRefreshGroupData itemRefreshGroupData = Singleton<DataManager>.Instance.itemRefreshGroupList.itemRefreshGroupDict [groupId];
		int sumWeight = 0;
		for (int i =  0; i < itemRefreshGroupData.weight.Length; i++)
		{
			sumWeight += itemRefreshGroupData.weight [i];
		}
		int sumR = random.Next (1, sumWeight + 1);
		int lastWeight = 0;
		for (int i =  0; i < itemRefreshGroupData.weight.Length; i++)
		{
			lastWeight += itemRefreshGroupData.weight [i];
			if (sumR <= lastWeight)
			{
				itemId = itemRefreshGroupData.item [i];
				break;
			}
		}
		if (itemId != string.Empty)
		{
			PutItemToMapLoc(itemPosInfo, id, itemId);
		}
	}

	/// <summary>
	/// Places a seeded initial item at a spawn slot. Skill items take their count from var2, with
	/// "-1" read as 1, and Armor takes var1. Anything else counts as 1. A non-numeric var2 makes
	/// int.Parse throw.
	/// </summary>
	void PutItemToMapLoc(ItemPosInfo itemPosInfo, int id, string itemId)
	{

		GameObject item = ResourceLoader.Load(Const.prefab_goods) as GameObject;
		GameObject goods = NGUITools.AddChild(goodsRoot.gameObject, item);
		ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId];

		int num = 1;
		if (itemData.type == EnumItemType.Skill)
		{
			num = int.Parse(itemData.var2 == "-1" ? "1" : itemData.var2);
		}
		else if (itemData.type == EnumItemType.Armor)
		{
			num = itemData.var1;
		}
		// Unlike dropped items, the height here comes from the spawn slot itself.
		goods.transform.position = itemPosInfo.transform.position;

		if (itemId == "grenade")
		{
			goods.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		}
		else if (itemId == "handgun")
		{
			goods.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}

		MapCell mapCell = goods.GetComponent<MapCell>();
		mapCell.InitCellData(Singleton<DataManager>.Instance.itemDataList.itemDict[itemId], id, num, null);
		if (!mapCellDict.ContainsKey(mapCell.id))
		{
			mapCellDict.Add(mapCell.id, mapCell);
		}
	}

	/// <summary>
	/// Unlike the slot overload, var2 is parsed as it stands, so a "-1" value yields a count of -1.
	/// </summary>
	void PutItemToMapLoc(MapCellData cellData)
	{

		GameObject item = ResourceLoader.Load(Const.prefab_goods) as GameObject;
		GameObject goods = NGUITools.AddChild(goodsRoot.gameObject, item);
		ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[cellData.itemID];
		int num = 1;
		if (itemData.type == EnumItemType.Skill)
		{ 
			num = int.Parse(itemData.var2);
		}
		else if (itemData.type == EnumItemType.Armor)
		{
			num = itemData.var1;
		}
		goods.transform.position = cellData.pos;

		MapCell mapCell = goods.GetComponent<MapCell>();
		mapCell.InitCellData(Singleton<DataManager>.Instance.itemDataList.itemDict[cellData.itemID], cellData.id, num, null);
		if (!mapCellDict.ContainsKey(mapCell.id))
		{
			mapCellDict.Add(mapCell.id, mapCell);
		}
	}

	/// <summary>
	/// Waits 0.03 seconds, then broadcasts the spawn to every client, this one included, with
	/// isDropItem false.
	/// </summary>
	IEnumerator PutItemToMap(MapCellData cellData)
	{
		yield return new WaitForSeconds(0.03f);
		ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[cellData.itemID];
		int num = 1;
		if (itemData.type == EnumItemType.Skill)
		{
			num = int.Parse(itemData.var2);
		}
		else if (itemData.type == EnumItemType.Armor)
		{
			num = itemData.var1;
		}
		photonView.RPC("PutItemToMapRPC", PhotonTargets.All, cellData.id, cellData.itemID, cellData.pos, num, false);
	}


	/// <summary>
	/// 初始化毒圈数据
	/// </summary>
	private void InitPoisonRingData()
	{
		// Ring index 1 is centred at a fixed point. Each later big centre is the previous small
		// centre, and each small centre is offset by at most the radius difference d, so every
		// ring stays inside the previous one. maxRing - 1 pairs are produced.
		int index = 1;
		int maxRing = Singleton<DataManager>.Instance.poisonRingInfoList.MaxRing;
		System.Random r = new System.Random(PlayerData.Instance.randomSpeed);
		for (; index < maxRing; index++)
		{
			PoisonRingInfoData curData = Singleton<DataManager>.Instance.poisonRingInfoList.GetPoisonRingInfoById(index);
			PoisonRingInfoData nextData = Singleton<DataManager>.Instance.poisonRingInfoList.GetPoisonRingInfoById(index + 1);

			Vector3 curPos;
			if (index == 1)
			{
				curPos = new Vector3(200, 15.05f, 200.0f);
			}
			else
			{
				curPos = Singleton<PoisonRingManager>.Instance.smallPosList[Singleton<PoisonRingManager>.Instance.smallPosList.Count - 1];
			}
			Singleton<PoisonRingManager>.Instance.bigPosList.Add(curPos);
			int dValue = curData.radius - nextData.radius;
			// dx is an integer in [-d, d) because Next excludes its upper bound. A d of 0 gives 0.
			// A larger next radius makes d negative and Next throws ArgumentOutOfRangeException.
			float dx = r.Next(-dValue, dValue);
			// Limits dy so that the offset (dx, dy) lies within radius d. For example, d = 40 and
			// dx = 24 give a limit of 32.
			float dyC = Mathf.Sqrt(dValue * dValue - dx * dx);
			// The vertical offset is drawn in thousandths for sub-unit precision. For example,
			// [-32000, 32000) becomes dy in [-32, 32).
			int value = r.Next((int)(-dyC * 1000), (int)(dyC * 1000));
			float dy = value / 1000.0f;
			Singleton<PoisonRingManager>.Instance.smallPosList.Add(new Vector3(curPos.x + dx, 15.05f, curPos.z + dy));
		}
	}

	/// <summary>
	/// 网络断开重连之后需要删除掉原来的角色并重新生成新的角色
	/// </summary>
	public void DroppedReConnect()
	{
		// Position, rotation and role data are taken from the old actor before it is replaced.
		Vector3 rolePos = localPlayerActor.curPos;
		Quaternion rotation = localPlayerActor.curRotation;
		RoleData roleData = localPlayerActor.roleData;
		string roleModel = Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.modelID).var2;
		GameObject role = PhotonNetwork.Instantiate(roleModel, rolePos, Quaternion.identity, 0);
		role.name = roleData.nickName;
		role.transform.parent = playerRoot;
		// The old actor's listeners are removed before the reference switches to the new one.
		localPlayerActor.RemoveCallbackListener();//删除老的监听事件

		localPlayerActor = role.GetComponent<PlayerActor>();
		localPlayerActor.roleData = roleData;
		// The role id becomes the new PhotonView id, so other clients see the reconnected player
		// under a new id.
		localPlayerActor.roleData.id = role.GetComponent<PhotonView>().viewID;

		localPlayerActor.roleInfo.RefeshHp(localPlayerActor.roleData.propDict[RolePropKey.Hp]);
		localPlayerActor.actor.transform.rotation = rotation;
		// Durability recorded in slot 6 is re-sent so every client rebinds it to the new id.
		if ((int)localPlayerActor.roleData.Durability > 0&&localPlayerActor.roleData.weaponIconStateDict[6] != string.Empty)
		{
			RefreshDurability(localPlayerActor.roleData.id, localPlayerActor.roleData.weaponIconStateDict[6], (int)localPlayerActor.roleData.Durability);
		}
	}

	/// <summary>
	/// Splits robots evenly across players. Each player gets ceil(robotNum / roomPlayerCount)
	/// indices starting at roomPos times that share. For example, 7 robots and 3 players give 3
	/// each. Room position 2 covers indices 6 to 8, but the check against robotNum keeps only index
	/// 6.
	/// </summary>
	void InitCrossAIActorData()
	{
		
		int robotsPerPlayer = (int)Math.Ceiling(PlayerData.Instance.robotNum/(double)PlayerData.Instance.roomPlayerCount);
		
		for( int robotNumIndex = PlayerData.Instance.roomPos * robotsPerPlayer; robotNumIndex < (PlayerData.Instance.roomPos + 1) * robotsPerPlayer; robotNumIndex ++  )
		{
			RobotCreateData _robotCreateData = Singleton<DataManager>.Instance.robotCreateList.GetRobotCreateDataByWinNumAndSumNum(PlayerData.Instance.winNum,PlayerData.Instance.gameSumNum);

			// UnityEngine.Random is not seeded here, so robot types are rolled independently on
			// each client. The chosen type id is sent in the RPC for that reason.
			int _randomWeight = UnityEngine.Random.Range(0, Singleton<DataManager>.Instance.robotTypeList.GetAllWeight(_robotCreateData.robotTypeID));
			RobotTypeData _robotTypeData = Singleton<DataManager>.Instance.robotTypeList.GetRobotTypeDataByWeight(_robotCreateData.robotTypeID,_randomWeight);

			if (robotNumIndex < PlayerData.Instance.robotNum && _robotTypeData != null)
			{
				GameObject prefab= ResourceLoader.Load(_robotTypeData.GetModelByWeight()) as GameObject;
				Vector3 _pos;
				if(_robotTypeData.type == EnumRobotType.Insidious)
				{
					// Insidious robots take grass slots and the others take shuffled player slots,
					// both at the robot's global index, so each index must be in range of its
					// list.
					_pos = grassPosSlots[robotNumIndex].transform.position;
				}
				else
				{
					_pos = realPosSlots[robotNumIndex].transform.position;
				}
				prefab.transform.position = _pos;

				string weaponDataJson;

				GameObject aiObj = UITools.AddChild(playerRoot.gameObject,prefab);
				AIActor ai = aiObj.GetComponent<AIActor>();

				ai.robotTypeData = _robotTypeData;
				
				// The robot id is the index plus roomPlayerCount, and the local player is the
				// robot's master.
				ai.InitAIData(robotNumIndex+ PlayerData.Instance.roomPlayerCount, PlayerData.Instance.aiNameList[robotNumIndex], _pos, localPlayerActor.roleData.id, out weaponDataJson, true);
				ai.roleInfo.gameObject.SetActive(false);
				aiActorDict.Add(robotNumIndex+ PlayerData.Instance.roomPlayerCount, ai);

				ai.isLocAI = true;
				localPlayerActor.aiIdList.Add(robotNumIndex + PlayerData.Instance.roomPlayerCount);

				// Other clients build a replica with the same id, name, position, type and
				// weapons.
				photonView.RPC("GenerateCrossAIActorDataRPC",PhotonTargets.Others,robotNumIndex+ PlayerData.Instance.roomPlayerCount,localPlayerActor.roleData.id,_pos,PlayerData.Instance.aiNameList[robotNumIndex],_robotTypeData.id,weaponDataJson, ai.robotLootType);
			}
		}
	}

	/// <summary>
	/// Offline set-up with one robot per name in aiNameList. A failed type lookup skips that robot,
	/// so aiActorDict can end up smaller than the name list.
	/// </summary>
	public void InitAIActorData()
	{
		for (int aiListIndex = 0; aiListIndex < PlayerData.Instance.aiNameList.Count; aiListIndex++)
		{
			RobotCreateData _robotCreateData = Singleton<DataManager>.Instance.robotCreateList.GetRobotCreateDataByWinNumAndSumNum(PlayerData.Instance.winNum,PlayerData.Instance.gameSumNum);

			int _randomWeight = UnityEngine.Random.Range(0, Singleton<DataManager>.Instance.robotTypeList.GetAllWeight(_robotCreateData.robotTypeID));
			RobotTypeData _robotTypeData = Singleton<DataManager>.Instance.robotTypeList.GetRobotTypeDataByWeight(_robotCreateData.robotTypeID,_randomWeight);

			if(_robotTypeData != null)
			{
				GameObject prefab= ResourceLoader.Load(_robotTypeData.GetModelByWeight()) as GameObject;
				Vector3 _pos;
				if(_robotTypeData.type == EnumRobotType.Insidious)
				{
					_pos = grassPosSlots[aiListIndex].transform.position;
				}
				else
				{
					_pos = realPosSlots[aiListIndex].transform.position;
				}
				prefab.transform.position = _pos;

				string weaponDataJson;

				GameObject aiObj = UITools.AddChild(playerRoot.gameObject,prefab);
				AIActor ai = aiObj.GetComponent<AIActor>();

				ai.robotTypeData = _robotTypeData;
				
				ai.InitAIData(aiListIndex+ PlayerData.Instance.roomPlayerCount, PlayerData.Instance.aiNameList[aiListIndex], _pos, localPlayerActor.roleData.id, out weaponDataJson, true);
				ai.roleInfo.gameObject.SetActive(false);
				aiActorDict.Add(aiListIndex+ PlayerData.Instance.roomPlayerCount, ai);
				ai.isLocAI = true;
			}
			else
			{
				Debug.LogError("load aiRole error !!!");
			}
		}
		RefreshAliveNum(0);
		RefreshKillNumber();
	}

	/// <summary>
	/// hp is subtracted from the stored HP, so it is damage, not a new value. Only the local player
	/// records the hit text and gets a camera shake from grenade skills. Ids that are not known are
	/// ignored.
	/// </summary>
	public void RefreshHp(int id,int skillID, int hp, string hitSTR, bool isHit = false)
	{
		if (localPlayerActor.roleData.id == id)
		{
			if (isHit)
			{
				localPlayerActor.roleData.hitLogList.Add(hitSTR);
			}
			if (Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).itemId == "grenade")
			{
				PlayCameraShake();
			}
			localPlayerActor.roleData.propDict[RolePropKey.Hp] -= hp;
			localPlayerActor.roleInfo.RefeshHp(localPlayerActor.roleData.propDict[RolePropKey.Hp]);
		}
		else
		{
			if (serverPlayerActorDict.ContainsKey(id))
			{
				serverPlayerActorDict[id].roleData.propDict[RolePropKey.Hp] -= hp;
				serverPlayerActorDict[id].roleInfo.RefeshHp(serverPlayerActorDict[id].roleData.propDict[RolePropKey.Hp]);
			}
		}
	}

	/// <summary>
	/// In network mode the RPC goes to every client, this one included, so the local update also
	/// arrives through RefreshDurabilityRPC.
	/// </summary>
	public void RefreshDurability(int id, string itemId, int durability)
	{
		if(PlayerData.Instance.isAIModel)
		{
			RefreshDurabilityLoc(id, itemId, durability);
		}
		else
		{
			photonView.RPC("RefreshDurabilityRPC", PhotonTargets.All, id, itemId, durability);
		}	
	}

	/// <summary>
	/// Queues a kill or death message. When a skill name is given it names the killer, victim and
	/// skill; otherwise it uses the single-name death text. The victim is then credited to
	/// killerID, and the counters and the game-over check are refreshed.
	/// </summary>
	public void RefreshRoomPlayers(int killerID, string killName, string nickName, string skillName = "")
	{
		if (skillName != string.Empty)
		{
			ShowKillInfo(string.Format(EldaTec.Localization.Get("IDS_DES_KILL_REMINDER"), killName, nickName, EldaTec.Localization.Get(skillName)));
		}
		else
		{
			ShowKillInfo(string.Format(EldaTec.Localization.Get("IDS_DES_DIE_WAY"), nickName));
		}

		//假如说是AI把人给杀死的话，那么不处理（后面可以加新的击杀逻辑处理AI的击杀事件）
		if (killerID != 0)
		{
			// The victim list is created on a killer's first kill.
			if (killInfoDict.ContainsKey(killerID))
			{
				killInfoDict[killerID].Add(nickName);
			}
			else
			{
				killInfoDict.Add(killerID, new List<string>());
				killInfoDict[killerID].Add(nickName);
			}

			// This fires on the third kill and again on every later one.
			if (killInfoDict[killerID].Count >= 3)
			{
				ShowSuperGodInfo(killerID, killName, killInfoDict[killerID].Count);
			}
		}
		RefreshKillNumber();
		RefreshAliveNum(0);
		CheckGameOver();
	}

	//超神（炫耀榜的功能）
	public void ShowSuperGodInfo(int killerID, string killName, int killNum)
	{
		
	}

	/// <summary>
	/// num is subtracted only from the shown alive count. Example: 3 humans and 4 robots with num 0
	/// show "7", and a stored maximum of 6 rises to 7 and shows "/7". The maximum never falls.
	/// </summary>
	public void RefreshAliveNum(int num = 0)
	{
		if (!PlayerData.Instance.isAIModel)
		{
			if(PhotonNetwork.room != null)
			{
				aliveNumText.text = (PhotonNetwork.room.PlayerCount + aiActorDict.Count - num).ToString();
				Debug.LogError("RefreshAliveNum maxPlayerNum:" + this.maxPlayerNum);
				if(maxPlayerNum <= PhotonNetwork.room.PlayerCount + aiActorDict.Count)
				{
					maxPlayerNum = PhotonNetwork.room.PlayerCount + aiActorDict.Count;
					playerNumText.text = "/" + maxPlayerNum;
				}
			}
		}
		else
		{
			aliveNumText.text = (aiActorDict.Count + 1 - num).ToString();
		}	
		
	}

	/// <summary>
	/// The kill count text stays unchanged until the local player has at least one credited kill.
	/// </summary>
	public void RefreshKillNumber()
	{
		if (this.localPlayerActor != null && this.killInfoDict.ContainsKey(this.localPlayerActor.roleData.id))
		{
			killNumText.text = this.killInfoDict[this.localPlayerActor.roleData.id].Count.ToString();
		}
	}

	/// <summary>
	/// 玩家释放技能时刻，技能辅助对像显示出来
	/// </summary>
	/// <param name="pos"></param>
	public void ShowSkillAssist(Vector3 pos, int skillID)
	{
		// Shows the aim indicator and the cancel area, configures the indicator for the skill, and
		// places it at pos. The order keeps both visible before the skill data is applied.
		if (!skillAssist.gameObject.activeSelf)
		{
			skillAssist.gameObject.SetActive(true);
		}
		if (!cancelSkill.gameObject.activeSelf)
		{
			cancelSkill.gameObject.SetActive(true);
		}
		SkillInfoData curSkillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
		skillAssist.InitSkillAssistInfo(curSkillInfo);
		skillAssist.transform.position = pos;
	}

	/// <summary>
	/// 玩家按住技能圆盘，移动时刻，技能辅助对像同时移动
	/// </summary>
	/// <param name="pos"></param>
	public void MoveSkillAssist(Vector3 pos)
	{
		// Moves are ignored while the indicator is hidden.
		if (skillAssist.gameObject.activeSelf)
		{
			skillAssist.transform.position = pos;
		}
	}

	/// <summary>
	/// 玩家放开技能圆盘时刻，隐藏技能辅助对像
	/// </summary>
	public void HideSkillAssist()
	{
		// Hides both the indicator and the cancel area shown by ShowSkillAssist.
		if (skillAssist.gameObject.activeSelf)
		{
			skillAssist.gameObject.SetActive(false);
		}
		if (cancelSkill.gameObject.activeSelf)
		{
			cancelSkill.gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// 玩家按住技能圆盘，移动时刻，技能辅助对像中的瞄准圈同时移动
	/// </summary>
	/// <param name="pos"></param>
	public void SkillAssistScope(Vector3 pos)
	{
		// The aim circle moves only when the indicator allows it.
		if (skillAssist.IsCanMoveScope)
		{
			skillAssist.MoveScope(pos);
		}
	}

	/// <summary>
	/// 获得技能的辅助对像瞄准圈（也就是技能终点）坐标
	/// </summary>
	/// <returns></returns>
	public Vector3 GetSkillAssistScopePosition()
	{
		return skillAssist.GetScopePosition();
	}

	/// <summary>
	/// 角色释放技能时将技能瞄准圈来源的方位应用到角色自身
	/// </summary>
	/// <param name="rotation">Rotation.</param>
	/// <param name="isActorRotation">If set to <c>true</c> is actor rotation.</param>
	public void SetSkillAssistDir(Quaternion rotation, bool isActorRotation = false)
	{
		// The indicator parent is tilted 90 degrees on X and turned by the negated yaw. For
		// example, a yaw of 30 gives Euler(90, 0, -30). With isActorRotation the actor also adopts
		// the rotation.
		if(isActorRotation)
		{
			this.localPlayerActor.actor.transform.rotation = rotation;
			skillAssist.dirParent.transform.rotation = Quaternion.Euler(90, 0, -rotation.eulerAngles.y);
		}
		else
		{
			skillAssist.dirParent.transform.rotation = Quaternion.Euler(90, 0, -rotation.eulerAngles.y);
		}
	}

	public void ShowPoisonEffect()
	{
		if (!poisonEffect.activeSelf)
		{
			poisonEffect.SetActive(true);
		}
	}

	public void HidePoisonEffect()
	{
		if (poisonEffect.activeSelf)
		{
			poisonEffect.SetActive(false);
		}

	}

	void GetPingInfo()
	{
		// Offline mode always shows 10ms and a green icon.
		int ping = 10;
		Color curColor = Color.green;

		if (!PlayerData.Instance.isAIModel)
		{
			ping = PhotonNetwork.GetPing();
			// Thresholds: below 100 is green, 100 to 149 uses the yellow icon with orange text,
			// and 150 or more is red.
			if (ping < 100)
			{
				pingIcon.sprite = Resources.Load("UI/ugui/Ping/icon_ping_green",typeof(Sprite)) as Sprite;
			}
			else if (ping >= 100 && ping < 150)
			{
				curColor = new Color32(255,120,0,255);
				pingIcon.sprite = Resources.Load("UI/ugui/Ping/icon_ping_yellow",typeof(Sprite)) as Sprite;
			}
			else
			{
				curColor = new Color32(255,49,49,255);
				pingIcon.sprite = Resources.Load("UI/ugui/Ping/icon_ping_red",typeof(Sprite)) as Sprite;
			}
		}
		else
		{
			pingIcon.sprite = Resources.Load("UI/ugui/Ping/icon_ping_green",typeof(Sprite)) as Sprite;
		}
		pingLabelText.color = curColor;
		pingLabelText.text = (ping + "ms");
	}

	/// <summary>
	/// 游戏结束逻辑
	/// </summary>
	public void GameResult(bool isWin, string killName = "")
	{
		// Audio stops before the guard, so even repeated calls silence it.
		Singleton<SoundManager>.Instance.StopAudioPlayerRunSFX();
		Singleton<SoundManager>.Instance.StopAuioBGM();
		if(isShowResult)
			return;
		else
			isShowResult = true;	

		// A win gives rank 1. A loss ranks the player by how many remain, counting humans still in
		// the room plus robots. For example, 4 remaining gives rank 4.
		int rank = 1;
		if (!isWin)
		{
			if(!PlayerData.Instance.isAIModel)
				rank = PhotonNetwork.room.PlayerCount + aiActorDict.Count;
			else
				rank = aiActorDict.Count + 1;
		}

		else
		{
			if (!PlayerData.Instance.isAIModel)
			{
				// After a network win the room is left immediately.
				PhotonNetwork.LeaveRoom();
			}
		}
		
		this.rank = rank;
		this.killName = killName;
		this.isWin = isWin;
		// Kill count for the result screen, 0 when the player has no credited kills.
		int localKillNum = this.killInfoDict.ContainsKey(this.localPlayerActor.roleData.id) ? this.killInfoDict[this.localPlayerActor.roleData.id].Count : 0;
		uiGameResult.gameObject.SetActive(true);
		uiGameResult.InitGameResult(this.isWin, rank, localKillNum, maxPlayerNum, killName);
	}

	private void ShowGameReslut(int gold)
	{

	}
	#region 击杀信息展示
	/// <summary>
	/// Only queues the message. Update creates at most one label per second.
	/// </summary>
	public void ShowKillInfo(string killContent)
	{
		killInfoQuene.Enqueue(killContent);
	}

	/// <summary>
	/// Creates the label and records it for HideKillInfo.
	/// </summary>
	void DelayShowKillInfo(string killContent)
	{
		GameObject killInfo = UITools.AddChild(killTipsRoot, killInfoPrefab);
		Text killInfoLabel = killInfo.GetComponent<Text>();
		killInfoLabel.text = killContent;
		killInfoLabel.gameObject.SetActive(true);
		killInfoLabelQuene.Enqueue(killInfo);
	}

	/// <summary>
	/// While the queue has entries and no invoke is pending, schedules DelayShowSuperGod after 3
	/// seconds. DelayShowSuperGod clears the flag and checks again.
	/// </summary>
	void ShowSuperGod()
	{
		if (superGodQuene.Count > 0 && !isShowSuperGold)
		{
			isShowSuperGold = true;
			Invoke("DelayShowSuperGod", 3.0f);
		}
	}

	void DelayShowSuperGod()
	{
		isShowSuperGold = false;
		ShowSuperGod();
	}

	/// <summary>
	/// Queue.Dequeue throws InvalidOperationException when no label is queued.
	/// </summary>
	public void HideKillInfo()
	{
		Destroy(killInfoLabelQuene.Dequeue());
	}
	#endregion

	/// <summary>
	/// Handles picking up a map item. A held item either stacks or, for full Armor, offers a
	/// replacement. An unheld item takes the first empty slot listed in its comma-separated pos
	/// field. When every listed slot is taken, a replacement is offered for each slot's current
	/// item.
	/// </summary>
	public void SetWeaponIcon(MapCell mapCell)
	{
		ItemData itemData = mapCell.itemData;

		//检测玩家在试图捡起物品
		int num = mapCell.num;
		if (localPlayerActor.roleData.uiButtonDict.ContainsKey(itemData.id))
		{
			// A Skill item already at full stack does nothing, and the map item stays where it is.
			if (localPlayerActor.roleData.itemNumDict[itemData.id] >= itemData.stack)
			{
				//装备
				if (itemData.type == EnumItemType.Armor)
				{
					ReplaceWeaponIcon(itemData.id, (int)localPlayerActor.roleData.Durability, mapCell);
				}
			}
			else
			{
				//播放捡起物品、装备的音效
				if (itemData.type == EnumItemType.Skill)
				{
					Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_get_gun);
				}
				else
				{
					Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_get_item);
				}

				// Counts are clamped after adding, and the surplus is lost. For example, with a
				// stack of 5, holding 3 and picking up 4 gives 7, clamped to 5, and the map item
				// is removed.
				localPlayerActor.roleData.itemNumDict[itemData.id] += num;
				if (itemData.type == EnumItemType.Armor)
				{
					if (localPlayerActor.roleData.itemNumDict[itemData.id] >= itemData.var1)
					{
						localPlayerActor.roleData.itemNumDict[itemData.id] = itemData.var1;
					}
				}
				else
				{
					if (localPlayerActor.roleData.itemNumDict[itemData.id] >= itemData.stack)
					{
						localPlayerActor.roleData.itemNumDict[itemData.id] = itemData.stack;
					}
				}
				localPlayerActor.roleData.uiButtonDict[itemData.id].RefreshNum(localPlayerActor.roleData.itemNumDict[itemData.id]);
				RemoveItemToMap(mapCell.id);
			}
		}
		else
		{
			// Stays true only if no listed slot was empty, which triggers the replacement branch
			// below.
			bool allSlotsTaken = true;
			//取得可以放置物品的槽位
			int[] positions = System.Array.ConvertAll<string, int>(itemData.pos.Split(new char[] { ',' }), delegate(string s) { return int.Parse(s); });

			foreach (int index in positions)
			{
				if(localPlayerActor.roleData.weaponIconStateDict[index]==string.Empty)
				{
					//播放捡起物品、装备的音效
					if (itemData.type == EnumItemType.Skill)
					{
						Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_get_gun);
					}
					else
					{
						Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_get_item);
					}

					GameObject buttonObj = null;
					if (itemData.type == EnumItemType.Armor)
					{
						buttonObj = ResourceLoader.Load(Const.prefab_skill_button_armor) as GameObject;
					}
					else
					{
						buttonObj = ResourceLoader.Load(Const.prefab_skill_button) as GameObject;
					}
					UISkillButton uiSkillButton = NGUITools.AddChild(this.uiSkillInfo.skillLayer.gameObject, buttonObj).GetComponent<UISkillButton>();
					uiSkillButton.InitSkillInfo(itemData.id, uiSkillInfo.iconList[index].transform.localPosition, Singleton<DataManager>.Instance.itemDataList.itemDict[itemData.id].stack, index, itemData.type == EnumItemType.Skill ? true : false);
					localPlayerActor.roleData.itemNumDict.Add(itemData.id, num);
					if (itemData.type == EnumItemType.Armor)
					{
						localPlayerActor.roleData.Durability = num;
						RefreshDurability(localPlayerActor.roleData.id, itemData.id, (int)localPlayerActor.roleData.Durability);
					}

					uiSkillButton.RefreshNum(num);
					localPlayerActor.roleData.uiButtonDict.Add(itemData.id, uiSkillButton);
					localPlayerActor.SetActorWeaponModel(itemData.id);
					allSlotsTaken = false;
					//修改当前武器位(方法调用目前只用捡起技能的情境,装备方法被单独修改替换了，避免副武器被替换的情况)
					localPlayerActor.roleData.weaponIconStateDict[index] = itemData.id;
					RemoveItemToMap(mapCell.id);
					break;
				}
			}

			//两个孔都有枪，进行替换逻辑
			if (allSlotsTaken)
			{
				
				// Each occupied slot gets a replacement offer. Armor passes the current durability
				// and other items pass their own held count.
				foreach (int index in positions)
				{
					string replaceItemId = localPlayerActor.roleData.weaponIconStateDict[index];
					if (itemData.type == EnumItemType.Armor)
					{
						ReplaceWeaponIcon(replaceItemId, (int)localPlayerActor.roleData.Durability, mapCell);
					}
					else
					{
						ReplaceWeaponIcon(replaceItemId, (int)localPlayerActor.roleData.itemNumDict[replaceItemId], mapCell);
					}
				}
			}
		}
	}

	/// <summary>
	/// Ignored when the item is not held. Otherwise the item's button receives the replacement
	/// details.
	/// </summary>
	public void ReplaceWeaponIcon(string itemID, int num, MapCell mapCell)
	{
		if (localPlayerActor.roleData.uiButtonDict.ContainsKey(itemID))
		{	
			localPlayerActor.roleData.uiButtonDict[itemID].SetReplaceWeaponInfo(itemID, num, mapCell);
		}
	}

	//Itemid模型名称， cdTime 使用时间
	public void ShowCureInfo(string itemId, float cdTime)
	{
		// Puts the actor into the cure action, shows the item model, and starts the cure progress
		// timer.
		localPlayerActor.actor.SetAction(EnumRoleAction.CURE);

		localPlayerActor.actor.ShowCurWeaponModel(itemId, localPlayerActor.roleData.sex, false);
		cureInfo.gameObject.SetActive(true);
		cureInfo.StartCure(cdTime, EnumLoadItemType.Cure);
	}

	public void ShowLoadBoxInfo(string itemId, float cdTime, System.Action handleOpenBox)
	{
		// The handleOpenBox callback is passed to the loader along with the box timer.
		cureInfo.gameObject.SetActive(true);
		cureInfo.StartLoadBox(cdTime, EnumLoadItemType.Box, handleOpenBox);
	}

	//注过射物品中断
	public void HideCureInfo()
	{
		// The actor null checks let this run from Awake, before the local player exists.
		cureInfo.gameObject.SetActive(false);
		if (localPlayerActor != null && localPlayerActor.actor != null)
		{
			localPlayerActor.actor.HideCurWeaponModel();
		}
	}

	public void ShowHouseSpotLight()
	{
	}

	public void HideHouseSpotLight()
	{
	}

	#region NetReconnected
	public void ShowNetReconnected()
	{
		netReconnectedText.text = Localization.Get("IDS_DES_DISCONNECTED");
		netReconnected.gameObject.SetActive(true);
	}

	public void HideNetReconnected()
	{
		// The reconnected text stays visible for one second before the panel hides.
		netReconnectedText.text = Localization.Get("IDS_DES_RECONNECTED");
		StartCoroutine(this.DelayHideNetReconnected());
	}

	private IEnumerator DelayHideNetReconnected()
	{
		yield return new WaitForSeconds(1.0f);
		netReconnected.gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// 设置当前使用武器的数据
	/// </summary>
	/// <param name="itemID">Item I.</param>
	public void UMSetCurUseWeaponData(string itemID)
	{
		// Counts one use per item id, starting at 1.
		if (umWeaponUseDict.ContainsKey(itemID))
		{
			umWeaponUseDict[itemID]++;
		}
		else
		{
			umWeaponUseDict.Add(itemID, 1);
		}
	}

	/// <summary>
	/// 设置当前命中数据
	/// </summary>
	/// <param name="itemID">Item I.</param>
	public void UMSetCurHitData(string itemID)
	{
		// Counts one hit per item id, starting at 1.
		if (umHitDict.ContainsKey(itemID))
		{
			umHitDict[itemID]++;
		}
		else{
			umHitDict.Add(itemID, 1);
		}
	}

	/// <summary>
	/// 中断当前的补给
	/// </summary>
	public void InterruptionSupply()
	{
		// Two checks run. A running cure timer is interrupted, and then any action whose value
		// lies between CURE and CURE_END is reset to idle and the cure display hidden. The range
		// relies on the enum order, so inserting members changes which actions count.
		if(cureInfo.isRunning && cureInfo.type == EnumLoadItemType.Cure)
		{
			localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
			cureInfo.InterruptionSupply();

			// 当音频播放器不为空的时候进行相关的操作（避免组队匹配的时候只生成房间但是没有生成音频播放器即没有Sound）
			if (null != Singleton<SoundManager>.Instance)
			{
				Singleton<SoundManager>.Instance.StopAudioSFX();
			}
		}
		// This check also runs when the first one did not, for example when the cure timer has
		// ended but the action is still in the cure range.
		if( localPlayerActor.actor.curAction >= EnumRoleAction.CURE && localPlayerActor.actor.curAction <= EnumRoleAction.CURE_END)
		{
			localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
			this.HideCureInfo();

			// 当音频播放器不为空的时候进行相关的操作（避免组队匹配的时候只生成房间但是没有生成音频播放器即没有Sound）
			if (null != Singleton<SoundManager>.Instance)
			{
				Singleton<SoundManager>.Instance.StopAudioSFX();
			}

		}
	}

	/// <summary>
	/// Unlike InterruptionSupply, this interrupts without checking whether anything is running.
	/// </summary>
	public void InterruptionLoadBox()
	{
		cureInfo.InterruptionSupply();
		localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);

		// 当音频播放器不为空的时候进行相关的操作（避免组队匹配的时候只生成房间但是没有生成音频播放器即没有Sound）
		if (null != Singleton<SoundManager>.Instance)
		{
			Singleton<SoundManager>.Instance.StopAudioSFX();
		}
	}

	/// <summary>
	/// 当前玩家是否正在补血
	/// </summary>
	/// <returns></returns>
	public bool IsSupplying()
	{
		// True while the cure or box timer is running, of either type.
		return cureInfo.isRunning;
	}

	/// <summary>
	/// Packs a defeated player's inventory into a single "die_box" drop. The default fist and roll
	/// are skipped, as are counts of 0 or less. Armor becomes one entry carrying its durability,
	/// and every other item becomes one entry carrying its count.
	/// </summary>
	public void DropBoxMasterClient(Vector3 pos,Dictionary<string, EncryptInt> itemNumDict, int durability)
	{

		Hashtable packHs = new Hashtable();
		Hashtable packBtnHs = new Hashtable();

		int btnHsIndex = 0;
		bool isCanDrop = false;
		foreach (string itemId in itemNumDict.Keys)
		{
			if (itemId == "fist" || itemId == "roll" )
			{
				continue;
			}

			if ((int)itemNumDict[itemId] <= 0)
			{
				continue;
			}

			// Armor with durability 0 fails this test and falls to the final branch, so it is
			// packed with its item count.
			if (Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].type == EnumItemType.Armor && durability > 0)
			{
				Hashtable btnHs = new Hashtable();
				btnHs["id"] = itemId;
				btnHs["n"] = durability;
				packBtnHs.Add(btnHsIndex, btnHs);
				isCanDrop = true;
				btnHsIndex++;
			}
			else if (Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].type == EnumItemType.Skill)
			{
				// Each Skill unit becomes its own entry with n = 1. For example, 3 grenades become
				// three separate drops when the box opens.
				for (int i = 0; i < itemNumDict[itemId]; i++)
				{
					Hashtable btnHs = new Hashtable();
					btnHs["id"] = itemId;
					btnHs["n"] = 1;
					packBtnHs.Add(btnHsIndex, btnHs);
					isCanDrop = true;
					btnHsIndex++;
				}
			}
			else
			{
				Hashtable btnHs = new Hashtable();
				btnHs["id"] = itemId;
				btnHs["n"] = (int)itemNumDict[itemId];
				packBtnHs.Add(btnHsIndex, btnHs);
				isCanDrop = true;
				btnHsIndex++;
			}
		}
		// The integer keys run 0, 1, 2 and so on, which OpenBoxMasterClient reads back as the
		// strings "0", "1", "2". Nothing is sent when no entry was packed.
		packHs["item"] = packBtnHs;
		if (isCanDrop)
		{
			string dropInfo = FCJson.jsonEncode(packHs);
			if(PlayerData.Instance.isAIModel)
			{
				DropSkillMasterClientLoc("die_box", pos,1,dropInfo);
			}
			else
			{
				photonView.RPC("DropSkillMasterClientRPC", PhotonTargets.MasterClient, "die_box", pos,1,dropInfo);
			}
		}
	}

	/// <summary>
	/// Drops a replaced item at pos. Offline it is spawned directly; otherwise the master client
	/// allocates the id.
	/// </summary>
	public void DropReplaceWeapon(Vector3 pos, string itemId, int num)
	{
		if(PlayerData.Instance.isAIModel)
		{
			DropSkillMasterClientLoc(itemId, pos, num, string.Empty);
		}
		else
		{
			photonView.RPC("DropSkillMasterClientRPC", PhotonTargets.MasterClient, itemId, pos, num, string.Empty);
		}
	}

	public void OnCancelSkill(int skillID)
	{
		// For skill id 3003 the camera stretch is restored and the sniper infrared removed. Every
		// skill then returns the actor to idle with the weapon hidden.
		if (skillID == 3003)
		{
			RestoreCameraStretch();
			localPlayerActor.RemoveSniperInfrared();
		}
		localPlayerActor.actor.HideCurWeaponModel();
		localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
		localPlayerActor.SetOpenFireOpModel(EnumAttackDir.Forward);
		HideSkillAssist();
	}

	/// <summary>
	/// Any running cure is interrupted before the skill id and the aim point are stored and the
	/// attack starts.
	/// </summary>
	public void OnPlaySkill(SkillInfoData skillInfo, Vector3 joyDir)
	{
		if (skillInfo.id == 3003)
		{
			cameraStretch.StopStretch();
			localPlayerActor.roleData.sniperRange = this.skillAssist.SniperRanage();
			// This reduces to sniperRange / speed. For example, a range of 30 and a speed of 60
			// restore the camera after 0.5 seconds.
			float time = localPlayerActor.roleData.sniperRange / skillInfo.atkDistance * (skillInfo.atkDistance / skillInfo.speed);
			StartCoroutine(DelayRestoreCameraStretch(time));

			localPlayerActor.RemoveSniperInfrared();
		}
		InterruptionSupply();
		localPlayerActor.roleData.skillID = skillInfo.id;
		localPlayerActor.roleData.scopePosition = GameMain.Instance.GetSkillAssistScopePosition();
		localPlayerActor.ReadyOpenFire(joyDir);
		HideSkillAssist();
	}

	/// <summary>
	/// Restores the camera after the computed delay. It runs as a coroutine on this object, so it
	/// stops if the object is disabled or destroyed.
	/// </summary>
	IEnumerator DelayRestoreCameraStretch(float time)
	{
		yield return new WaitForSeconds(time);
		RestoreCameraStretch();
	}

	public void ShowActionLabel(EnumRoleAction action)
	{
		
	}

	/// <summary>
	/// Returns a random grass spawn point, or Vector3.zero when the list has been narrowed to
	/// nothing.
	/// </summary>
	public Vector3 GetRandomSafeRegionPos()
	{
		if(grassPosSlots.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, grassPosSlots.Count);
			return grassPosSlots[index].transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The distance is squared here because GetSafeRegionPos compares squared magnitudes. The
	/// narrowed list replaces grassPosSlots, so repeated calls keep only points inside every circle
	/// given.
	/// </summary>
	public void SetGrassPosSlots(Vector3 pos, float distance)
	{
		List<PlayerBirthInfo> safeRegionList = GetSafeRegionPos(grassPosSlots,pos,distance*distance);
		this.grassPosSlots = safeRegionList;
	}

	/// <summary>
	/// The third argument is a squared distance and the boundary counts as inside. For example, a
	/// limit of 100 keeps a point 6 by 8 units away, whose squared distance is exactly 100.
	/// </summary>
	public List<PlayerBirthInfo> GetSafeRegionPos(List<PlayerBirthInfo> list,Vector3 pos, float distance)
	{
		
		List<PlayerBirthInfo> newList = new List<PlayerBirthInfo>();
		for (int i = 0; i < list.Count; i++)
		{
			if((pos - list[i].transform.position).sqrMagnitude <= distance)
			{
				newList.Add(list[i]);
			}	
		}
		return newList;
	}

}
