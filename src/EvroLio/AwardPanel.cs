/*
 * Displays a list of rewards in one of two child layouts, chosen by whether the count is even or
 * odd. Each layout is created from its prefab and later found again by its clone name. When the
 * parity changes, the other layout is hidden rather than destroyed. Any click on the panel closes
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoCode;
using UnityEngine.UI;
using UnityEngine.EventSystems;



namespace EvroLio
{
    public class AwardPanel : MonoBehaviour, IPointerClickHandler
    {
        public GameObject oddPrefab;
        public GameObject evenPrefab;


        void Awake()
        {
        }


        public void ShowAward(List<AwardData> lt)
        {
            // Parity picks the layout: 0 or 4 rewards go to the even panel and 3 go to the odd
            // one. A null list throws here.
            if (lt.Count % 2 == 0)
            {
                
                if(transform.Find("OddPanel(Clone)")!=null)
                {
                    transform.Find("OddPanel(Clone)").gameObject.SetActive(false);
                }
                // An existing even panel is reactivated and refilled; a new one is added from
                // evenPrefab only when none is found by that name.
                if(transform.Find("EvenPanel(Clone)")!=null)
                {
                    transform.Find("EvenPanel(Clone)").gameObject.SetActive(true);
                    transform.Find("EvenPanel(Clone)").gameObject.GetComponent<EvenPanel>().ShowAward(lt);
                }
               
                else
                {
                    EvenPanel evenPanel = NGUITools.AddChild(gameObject, evenPrefab).GetComponent<EvenPanel>();
                    evenPanel.ShowAward(lt);
                }
                
                
            }
            else
            {
                
                if(transform.Find("EvenPanel(Clone)")!=null)
                {
                    transform.Find("EvenPanel(Clone)").gameObject.SetActive(false);
                }
                // This branch mirrors the even one: the even layout is hidden and the odd one is
                // reused or created.
                if(transform.Find("OddPanel(Clone)")!=null)
                {
                    transform.Find("OddPanel(Clone)").gameObject.SetActive(true);
                    transform.Find("OddPanel(Clone)").gameObject.GetComponent<OddPanel>().ShowAward(lt);
                }
                
                else
                {
                    OddPanel oddPanel = NGUITools.AddChild(gameObject, oddPrefab).GetComponent<OddPanel>();
                    oddPanel.ShowAward(lt);
                }
            }

        }

        void LoadAwardPrefab(string prefabName)
        {
            GameObject awardPrefab = (GameObject)Resources.Load ("UI/Task/"+prefabName);
            awardPrefab = GameObject.Instantiate (awardPrefab);
            NGUITools.AddChild (gameObject, awardPrefab);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            gameObject.SetActive(false);
        }
    }
}
