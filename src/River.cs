/*
 * Applies water effects while a role is in the river trigger. For the local player, entering sets
 * the move-speed multiplier from the "moveSpeed_water" config, puts the actor in river mode and
 * plays the river audio. Exiting resets the multiplier to 1 and stops that audio.
 */
using EvroLio.RuntimeDataProtection;
using UnityEngine;

public class River : MonoBehaviour
{
    public River() {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        Role role = other.GetComponent<Role>();
        if (role != null)
        {
            if (role == GameMain.Instance.localPlayerActor) {
              
                GameMain.Instance.localPlayerActor.roleData.MoveSpeedPercent = (float)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("moveSpeed_water");
                Singleton<SoundManager>.Instance.StopAudioPlayerRunSFX();
                role.actor.SetInRiver(true);
                Singleton<SoundManager>.Instance.GenerateAndPlayAuidoBGM(Const.audio_bg_river);
            }

            // Runs for every role, not only the local player, so other players and AI also show
            // their wave object while inside.
            if (role.wave != null)
            {
                role.wave.SetActive(true);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Role role = other.GetComponent<Role>();
        if (role != null)
        {
            if (role == GameMain.Instance.localPlayerActor)
            {
                //解除角色水面移动速度的加成
                GameMain.Instance.localPlayerActor.roleData.MoveSpeedPercent = 1;
                Singleton<SoundManager>.Instance.StopAudioPlayerRunSFX();
                role.actor.SetInRiver(false);
                Singleton<SoundManager>.Instance.StopAuioBGM();
            }
            if (role.wave != null)
            {
                role.wave.SetActive(false);
            }
        }
    }
}
