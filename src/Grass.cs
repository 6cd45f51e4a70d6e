/*
 * Hides roles inside bushes unless the local player shares the same bush. Entering a trigger sets
 * the role's GrassID to this bush's id, and leaving sets it to -1, meaning outside every bush.
 * When the local player enters, this bush and its listed renderers switch to the shared
 * translucent shader, and every server player or AI with the same GrassID is revealed as
 * translucent. When the local player leaves, the shaders recorded in Start are restored and every
 * role still inside some bush is hidden. Any other role's visibility is decided by comparing its
 * GrassID with the local player's.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grass : MonoBehaviour
{
    public int id;
    //初始shader
    public Shader originShader;
    //灌木丛内 自带的灌木列表
    public List<MeshRenderer> meshRendererList = new List<MeshRenderer>();
    /// <summary>
    /// Parallel to meshRendererList by index and filled once in Start, so the renderer list must
    /// keep its order and size; OnTriggerExit restores shaders by that index.
    /// </summary>
    private List<Shader> originShaderList = new List<Shader>();

    // Use this for initialization
    void Start()
    {
        if (GetComponent<MeshRenderer>() != null)
        {
            // Only the first material's shader is recorded and swapped. Reading Renderer.materials
            // gives this renderer its own material instances.
            originShader = GetComponent<MeshRenderer>().materials[0].shader;
        }

        foreach (MeshRenderer mr in meshRendererList)
        {
            originShaderList.Add(mr.materials[0].shader);
        }
    }

    //进入灌木丛
    private void OnTriggerEnter(Collider other)
    {
        Role role = other.GetComponent<Role>();
        if (role != null)
        {
            //改变人物自己的草丛数据
            role.GrassID = id;
            //如果是别人就改变别人 自己透明
            if (role != GameMain.Instance.localPlayerActor)
            {
                //如果触碰过来的人 与 自己的灌木Id不一致 就改变他的shader
                if (role.GrassID != GameMain.Instance.localPlayerActor.GrassID)
                {
                    // The role is in a different bush from the local player, including when the
                    // local player is outside bushes (GrassID -1), so it is hidden along with its
                    // info panel and shadow.
                    role.actor.SetShader(EnumDisplayType.InVisible);
                    role.roleInfo.gameObject.SetActive(false);
                    role.shadow.SetActive(false);
                }
                else
                {
                    // In the same bush as the local player, the role shows translucent, and its
                    // info panel follows its own isShowRoleInfo flag.
                    role.actor.SetShader(EnumDisplayType.Translucent);
                    role.roleInfo.gameObject.SetActive(role.isShowRoleInfo);
                    role.shadow.SetActive(true);
                }
            }
            else
            {
                // The local player always stays visible to themself, only translucent, and the
                // info panel is forced on regardless of isShowRoleInfo.
                role.actor.SetShader(EnumDisplayType.Translucent);
                role.roleInfo.gameObject.SetActive(true);
                role.shadow.SetActive(true);
                //改变自身透明
                if (GetComponent<MeshRenderer>() != null)
                {
                    gameObject.GetComponent<MeshRenderer>().materials[0].shader = GameMain.Instance.translucentShader;
                }
                foreach (MeshRenderer mr in meshRendererList)
                {
                    mr.materials[0].shader = GameMain.Instance.translucentShader;
                }

                //更改和我 草丛ID相同的人物的显示，让他们显示
                foreach (PlayerActor player in GameMain.Instance.serverPlayerActorDict.Values)
                {
                    // Null entries in the player dictionary are logged, while null AI entries in
                    // the next loop are skipped without a log.
                    if (player != null)
                    {
                        //赋值绝对显示
                        if (player.GrassID == role.GrassID)
                        {
                            player.actor.SetShader(EnumDisplayType.Translucent);
                            player.roleInfo.gameObject.SetActive(player.isShowRoleInfo);
                            player.shadow.SetActive(true);
                        }
                    }
                    else
                    {
                        Debug.LogError("playerRole is null");
                    }
                }
                foreach (AIActor player in GameMain.Instance.aiActorDict.Values)
                {
                    if (player != null && player.GrassID == role.GrassID)
                    {
                        player.actor.SetShader(EnumDisplayType.Translucent);
                        player.roleInfo.gameObject.SetActive(player.isShowRoleInfo);
                        player.shadow.SetActive(true);
                    }
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Role role = other.GetComponent<Role>();
        if (role != null)
        {
            // Reset first, so the loops below treat this role as outside every bush.
            role.GrassID = -1;
            // Leaving always restores the visible shader for the role itself, whether it is local
            // or not.
            role.actor.SetShader(EnumDisplayType.Visibile);
            role.shadow.SetActive(true);

            if (role != GameMain.Instance.localPlayerActor)
            {
                role.roleInfo.gameObject.SetActive(role.isShowRoleInfo);   
            }
            else
            {
                //恢复自身原来的透明
                if (GetComponent<MeshRenderer>() != null)
                {
                    gameObject.GetComponent<MeshRenderer>().materials[0].shader = originShader;
                }
                int i = 0;
                foreach (MeshRenderer mr in meshRendererList)
                {
                    // Restores each child renderer's shader by the index saved in Start.
                    mr.materials[0].shader = originShaderList[i];
                    i++;
                }

                foreach (PlayerActor player in GameMain.Instance.serverPlayerActorDict.Values)
                {
                    if (player != null)
                    {
                        //恢复自身显示（自检可见性）
                        if (player.GrassID != -1)
                        {
                            // After the local player leaves, any role still in some bush is
                            // hidden, whichever bush it is. Roles outside bushes keep their
                            // current shader, and only their panel and shadow are refreshed.
                            player.actor.SetShader(EnumDisplayType.InVisible);
                            player.roleInfo.gameObject.SetActive(false);
                            player.shadow.SetActive(false);
                        }
                        else
                        {
                            player.roleInfo.gameObject.SetActive(player.isShowRoleInfo);
                            player.shadow.SetActive(true);
                        }
                    }
                }
                foreach (AIActor player in GameMain.Instance.aiActorDict.Values)
                {
                    if (player != null)
                    {
                        //恢复自身显示（自检可见性）
                        if (player.GrassID != -1)
                        {
                            player.actor.SetShader(EnumDisplayType.InVisible);
                            player.roleInfo.gameObject.SetActive(false);
                            player.shadow.SetActive(false);
                        }
                        else
                        {
                            player.roleInfo.gameObject.SetActive(player.isShowRoleInfo);
                            player.shadow.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
