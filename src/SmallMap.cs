/*
 * Mirrors the local player and the poison rings onto a minimap. World x and z become local x and
 * y, each shifted by 200, so world (250, 0, 120) places a marker at (50, -80). SetRingDot places
 * both rings and turns on per-frame tracking of the big ring.
 */
using UnityEngine;

/// <summary>
/// 小地图场景
/// </summary>
public class SmallMap : MonoBehaviour
{
    public GameObject player;
    public GameObject smallRing;
    public GameObject bigRing;
    private bool isPoison;

    // Use this for initialization
    void Start()
    {
    }

    public void SetRingDot(Vector3 sPos, Vector3 bPos, int sRadius, int bRadius)
    {
        smallRing.transform.localScale = new Vector3(sRadius, sRadius, 0);
        smallRing.transform.localPosition = new Vector3(sPos.x - 200, sPos.z - 200, 0);
        bigRing.transform.localScale = new Vector3(bRadius, bRadius, 0);
        bigRing.transform.localPosition = new Vector3(bPos.x - 200, bPos.z - 200, 0);
        isPoison = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMain.Instance.localPlayerActor != null)
        {
            player.transform.localPosition = new Vector3(GameMain.Instance.localPlayerActor.transform.position.x - 200, GameMain.Instance.localPlayerActor.transform.position.z - 200, 0);
        }

        if (isPoison)
        {
            // Only the big ring is re-read each frame, following PoisonRingManager's tweened
            // marker and its current scale; the small ring stays where SetRingDot put it.
            bigRing.transform.localPosition = new Vector3(Singleton<PoisonRingManager>.Instance.bPosSpr.transform.position.x - 200, Singleton<PoisonRingManager>.Instance.bPosSpr.transform.position.z - 200, 0);
            bigRing.transform.localScale = new Vector3(Singleton<PoisonRingManager>.Instance.CurScale, Singleton<PoisonRingManager>.Instance.CurScale, 0);
        }
    }
}
