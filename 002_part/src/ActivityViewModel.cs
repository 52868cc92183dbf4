using System;
using System.Collections.Generic;

/// <summary>
/// Events pop-up data: fetches the player's events (cmd myEvents) and keeps the last list for
/// ActivityView.
/// </summary>
public class ActivityViewModel : ViewModel
{
    public ActivityViewModel()
    {

    }

    /// <summary>
    /// The last fetched events; ActivityView sorts this list in place.
    /// </summary>
    public List<ActorEvent> actorEvents;

    public void GetActivityData(Action<List<ActorEvent>> callback)
    {
        HUDView.Show();
        GameService.GetActivity((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<List<ActorEvent>> result = response.message as Result<List<ActorEvent>>;
                actorEvents = result.result;
                callback(actorEvents);
            }
        });
    }
}
