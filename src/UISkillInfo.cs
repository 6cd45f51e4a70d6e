/*
 * Holds references to a skill node, a skill layer and icon objects; its methods contain no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISkillInfo : MonoBehaviour {

    public GameObject skillNode;
    public GameObject skillLayer;
    public List<GameObject> iconList = new List<GameObject>();

	void Start () {
	
	}
	
    public void InitData()
    {
        
    }
}
