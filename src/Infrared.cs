/*
 * Animates aiming beams that grow from zero length toward the skill's attack distance.
 * PlayInfrared flattens each beam. After a 0.25 s delay, Update stretches them until a beam
 * reaches the limit or StopInfrared is called.
 */
using System.Collections;
using Photon;
using UnityEngine;

public class Infrared : Photon.MonoBehaviour
{
	private void Start()
	{
	}

	public void PlayInfrared(int skillID)
	{
		this.skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
		foreach (GameObject beam in this.redObj)
		{
			beam.transform.localScale = new Vector3(beam.transform.localScale.x, 0f, beam.transform.localScale.z);
		}
		base.StartCoroutine(this.DelayRunning());
	}

	private IEnumerator DelayRunning()
	{
		yield return new WaitForSeconds(0.25f);
		this.isRunning = true;
		yield break;
	}

	public void StopInfrared()
	{
		base.StopAllCoroutines();
		this.isRunning = false;
	}

	private void Update()
	{
		if (this.isRunning)
		{
			foreach (GameObject beam in this.redObj)
			{
				// Y scale grows 12 units per second; with atkDistance 26 the limit of 24 is
				// reached after 2 s.
				beam.transform.localScale += new Vector3(0f, Time.deltaTime * 3f * 2f * 2f, 0f);
				if (beam.transform.localScale.y >= this.skillInfo.atkDistance - 2)
				{
					this.isRunning = false;
				}
			}
		}
	}

	public GameObject[] redObj;

	public bool isRunning;

	public SkillInfoData skillInfo;
}
