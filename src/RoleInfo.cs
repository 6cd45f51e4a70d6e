/*
 * RefeshHp sets the bar fill to current hp over the global "hp" config, so 50 of 200 gives 0.25.
 */
using UnityEngine;
using EvroLio.RuntimeDataProtection;

public class RoleInfo : MonoBehaviour {
	public UISprite hpSpr;
	public UILabel nameLabel;

	// Use this for initialization
	void Start () {
	
	}

	public void RefeshHp(EncryptInt hp){
		hpSpr.fillAmount = ((int)hp / (((int)DataManager.Instance.CurGlobalConfig.getConfig ("hp")) * 1.0f));
	}
}
