/*
 * Hides a house's roof while the local player is inside it; other roles are ignored. Entering adds
 * this house's id to the local player's houseIDList. Leaving removes the id and shows the roof
 * again only if no id from brotherIDList is still in that list, so connected houses keep the roof
 * hidden while the player moves between them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 房子
/// </summary>
public class House : MonoBehaviour
{
    //房顶
    public GameObject roof;
    //房子id
    public int id;
    //兄弟房id
    public List<int> brotherIDList = new List<int>();
    private void OnTriggerEnter(Collider other)
    {
        Role role = other.GetComponent<Role>();
        if (role != null)
        {
            //只是本人房子收集
            if (role == GameMain.Instance.localPlayerActor)
            {
                // Appended without a duplicate check, and each exit removes only one occurrence.
                GameMain.Instance.localPlayerActor.houseIDList.Add(id);
                if (roof != null)
                {
                    roof.SetActive(false);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Role role = other.GetComponent<Role>();
        if (role != null)
        {
            //只是本人房子收集
            if (role == GameMain.Instance.localPlayerActor)
            {
                if (GameMain.Instance.localPlayerActor.houseIDList.Contains(id))
                {
                    GameMain.Instance.localPlayerActor.houseIDList.Remove(id);
                }

                if (brotherIDList.Count == 0)
                {
                    if (roof != null)
                    {
                        roof.SetActive(true);
                    }
                }
                else
                {
                    // For example, leaving house 1 with brothers [2, 3] while houseIDList still
                    // holds 2 keeps the roof hidden; if the list is empty, the roof shows again.
                    bool showRoof = true;
                    foreach (int houseId in brotherIDList)
                    {
                        if (GameMain.Instance.localPlayerActor.houseIDList.Contains(houseId))
                        {
                            showRoof = false;
                            break;
                        }
                    }
                    if (roof != null)
                    {
                        roof.SetActive(showRoof);
                    }
                }
            }
        }
    }
}
