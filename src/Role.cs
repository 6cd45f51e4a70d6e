/*
 * Base Photon network behaviour for a role. It holds the role's actor, UI info, controller and
 * per-role state such as roll and hit-buff timers. Subclasses override the empty virtual hooks for
 * grenade and bazooka damage, rolling and buffs.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon;

public class Role : Photon.PunBehaviour {
	public Actor actor;
	public RoleInfo roleInfo;
	public CharacterController ac;

	public RoleData roleData;

	public GameObject shadow;
	public GameObject wave;

	/// <summary>
	/// While roleData is null, reads return -1 and writes are dropped.
	/// </summary>
	public int GrassID
	{
		get {
			if (roleData == null)
				return -1;
			return roleData.grassID;
		}
		set {
			if(roleData != null)
				roleData.grassID = value;
		}
	}

	/// <summary>
	/// Same null guard as GrassID.
	/// </summary>
	public int HouseID
	{
		get {
			if (roleData == null)
				return -1;
			return roleData.houseID;
		}
		set {
			if(roleData != null)
				roleData.houseID = value;
		}
	}

	public bool isShowRoleInfo = false;
	public bool isRoll = false;
	public float rollTime = 0;
	public int rollRange = 0;
	public bool isInHitBuffState = false;
	public float hitBuffTime = 0;

	public Vector3 bulletDir = Vector3.zero;

	public Dictionary<string, BuffData> hitBufDict = new Dictionary<string, BuffData>();

	public List<int> houseIDList = new List<int>();

	public virtual void GrenadeHurtLogic(int skillID){}
	public virtual void BazookaHurtLogic(int skillID, Vector3 pos){}

	public virtual void InitRollLogic(int range){
	}
	public virtual void RollLogic(float deltaTime){
	}
	
	public virtual void BufferLogic(float delatTime){
	}

	void Awake()
	{
	}
}
