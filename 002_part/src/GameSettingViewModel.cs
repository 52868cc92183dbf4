/*
 * Serves the settings screen. It reads the current actor's id, broadcasts a game-setting change
 * through the actor's notifications, and claims redeem-code rewards from the server, turning the
 * returned acquisitions into award view objects for the caller.
 */
using System.Collections.Generic;

public class GameSettingViewModel : ViewModel
{

    public GameSettingViewModel()
    {

    }

     

    public long GetActorId()
    {
        return GameData.actor.id;
    }

    public void OnGameSettingChanged()
    {
        GameData.actor.Notify(GAME_CONST.GAME_SETTING_CHANGED, null);
    }

    /// <summary>
    /// 获取兑换码奖励
    /// </summary>
    public void SendRedeemCodeRequest(string codeStr, System.Action<List<AwardVO>> callback)
    {
        HUDView.Show();
        GameService.ClaimCheckCode(codeStr, (response) =>
        {
            // The HUD shown before the request is removed as soon as any answer arrives, before
            // the response is checked.
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorChanges> result = (Result<ActorChanges>)response.message;
                ActorChanges actorChanges = result.changes;
                List<Acquisition> acquisitions = actorChanges.acquisitions;
                // If the response fails the check or has no acquisitions, callback is never
                // called, so the caller gets no reply.
                if (acquisitions == null || acquisitions.Count <= 0) return;
                List<AwardVO> awardVOs = new List<AwardVO>();
                acquisitions.ForEach((acquisition) =>
                {
                    awardVOs.Add(AwardVO.Initialize(acquisition));
                });
                callback(awardVOs);
            }
        });
    }

}
