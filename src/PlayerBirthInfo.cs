using UnityEngine;

public class PlayerBirthInfo : MonoBehaviour {
	public EnumAIBirthType type;
	public GameObject birthObj;

	// Use this for initialization
	void Start () {
		birthObj.SetActive(false);
	}
}
