/*
 * Drives a preview character's animator and can attach a weapon model to its left hand on the
 * player layer. Each time the object is enabled, the state parameter is reset to 0 and, after a
 * five-second coroutine delay, set to 1.
 */
using UnityEngine;
using System.Collections;
using EvroLio;

public class PlayerPreview : MonoBehaviour {
	public Animator animator;
	public GameObject l_hand;

	private void Start()
	{
	}

	private void OnEnable()
	{
		EventActionOver();
	}

	IEnumerator PlayerAnimation()
	{
		yield return new WaitForSeconds(5f);

		animator.SetInteger("state", 1);
	}


	public void EventActionOver(){
		animator.SetInteger("state", 0);
		StartCoroutine(PlayerAnimation());
	}

	public void InitWeaponData(){
		if (l_hand != null) {
			GameObject weaponPrefab = ResourceLoader.Load("Prefabs/Items/Women/CJ_w_weapon_arrow_model") as GameObject;
			weaponPrefab.layer = (int)EnumUILayer.Player;
			GameObject weapon = NGUITools.AddChild (l_hand, weaponPrefab);

			// A layer set on the root does not reach its children, so each child is set here.
			foreach (Transform child in weapon.transform)
			{
				child.transform.localScale = Vector3.one;
				child.transform.localRotation = Quaternion.identity;
				child.transform.localPosition = Vector3.zero;
				child.gameObject.layer = (int)EnumUILayer.Player;
			}
		}
	}
	void Update ()
	{
	}
}
