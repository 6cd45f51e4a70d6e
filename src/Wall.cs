/*
 * Stops bullets that enter a wall trigger that is not air, with handling chosen by skill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wall : MonoBehaviour
{
    public bool isAir;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isAir)
        {
            Bullet bullet = other.transform.GetComponent<Bullet>();
            if (bullet != null)
            {
                // Skill 3005 goes to DoBazookaBullet at the bullet's position, and 3004 is stopped
                // and hidden after a delay. Any other bullet is hidden at once, and air walls let
                // every bullet pass.
                if (bullet.skillID == 3005)  //火箭弹
                {
                    Singleton<SkillManager>.Instance.DoBazookaBullet(bullet, bullet.transform.position);
                }
                else if (bullet.skillID == 3004)
                {
                    bullet.isStop = true;
                    StartCoroutine(HideBullet(bullet.gameObject));
                }
                else
                {
                    bullet.gameObject.SetActive(false);
                }
            }
        }

    }


    /// <summary>
    /// The stopped bullet stays visible for one second before it is deactivated.
    /// </summary>
    IEnumerator HideBullet(GameObject go)
    {
        yield return new WaitForSeconds(1);
        go.gameObject.SetActive(false);
    }
}
