using System;
using System.Collections.Generic;

/// <summary>
/// Summon data: the actor's summon records per focus (the summon dashboard), the open focus
/// banners, and the summon round commands (start, summon a slot, pay for more, end). The running
/// round is kept in LocalSummon so it can be resumed.
/// </summary>
public class SummonViewModel : ViewModel
{
    public SummonViewModel()
    {

    }

    public event Action endSummonCallBack;
    public event Action actorSummonRecordChanged;

    /// <summary>
    /// The records by focus id; null until the first fetch.
    /// </summary>
    public IntJsonMap<ActorSummonRecord> actorSummonRecords;

    /// <summary>
    /// The list handed out by GetAllSummonFocusVos, refilled in place on every fetch so the summon
    /// screen's copy stays current.
    /// </summary>
    private List<SummonFocusVO> _summonFocusVos = new List<SummonFocusVO>();

    public void GetActorSummonRecords(Action callback)
    {
        HUDView.Show();
        GameService.SummonDashboard((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<IntJsonMap<ActorSummonRecord>> result = response.message as Result<IntJsonMap<ActorSummonRecord>>;
                actorSummonRecords = result.result;
                GetAllSummonFocusVos();
                if (actorSummonRecordChanged != null)
                    actorSummonRecordChanged();
                callback();
            }
        });
    }

    /// <summary>
    /// Calls back once the records are loaded (fetching them the first time).
    /// </summary>
    public void OpenSummonView(Action callback)
    {
        if (actorSummonRecords == null)
        {
            GetActorSummonRecords(callback);
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// The focuses of the records that have not ended yet, by focus id.
    /// </summary>
    public List<SummonFocusVO> GetAllSummonFocusVos()
    {
        _summonFocusVos.Clear();
        if (actorSummonRecords == null)
        {
            return _summonFocusVos;
        }
        List<int> focusIds = new List<int>(actorSummonRecords.Keys);
        focusIds.Sort();
        foreach (int focusId in focusIds)
        {
            SummonFocus focus = DataHelper.GetSummonFocus(focusId);
            if (focus != null && focus.endTime > TimeUtil.ServerMilliseconds)
            {
                _summonFocusVos.Add(SummonFocusVO.Initialize(focus, actorSummonRecords[focusId]));
            }
        }
        return _summonFocusVos;
    }

    public void GetSummonFocusRates(int focusId, Action<List<SummonRate>> callback)
    {
        HUDView.Show();
        GameService.SummonRates(focusId, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<List<SummonRate>> result = response.message as Result<List<SummonRate>>;
                callback(result.result);
            }
        });
    }

    /// <summary>
    /// Starts (and pays for) a summon round; the round is saved in LocalSummon.
    /// </summary>
    public void StartSummon(int focusId, Action callback)
    {
        HUDView.Show();
        GameService.StartSummon(focusId, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorSummonRecord> result = response.message as Result<ActorSummonRecord>;
                LocalSummon.Initialize(result.result);
                UpdateRecord(result.result);
                callback();
            }
        });
    }

    /// <summary>
    /// Summons the hero of one slot of the running round; the hero joins the actor.
    /// </summary>
    public void SummonHero(int focusId, int slot, Action<ActorSummonHeroResult> callback)
    {
        HUDView.Show();
        GameService.SummonHero(focusId, slot, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorSummonHeroResult> result = response.message as Result<ActorSummonHeroResult>;
                ActorHero hero = result.result.actorHero;
                GameData.actor.heroes[hero.id] = hero;
                LocalSummon.Initialize(result.result.record);
                UpdateRecord(result.result.record);
                GameData.actor.Notify("HEROES_CHANGED", null);
                callback(result.result);
            }
        });
    }

    /// <summary>
    /// Pays for count more summons of the running round; the answer is the new balance, which also
    /// comes in the changes (applied by GameUtil.CheckResponse, which posts MONEY_CHANGED).
    /// </summary>
    public void RedeemSummon(int focusId, int count, Action callback)
    {
        HUDView.Show();
        GameService.RedeemSummon(focusId, count, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Ends the running round; LocalSummon is marked ended.
    /// </summary>
    public void EndSummon(int focusId, Action callback)
    {
        HUDView.Show();
        GameService.EndSummon(focusId, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                LocalSummon.EndSummon();
                if (endSummonCallBack != null)
                    endSummonCallBack();
                callback();
            }
        });
    }

    /// <summary>
    /// True when a focus still offers its free summon.
    /// </summary>
    public void CheckInSummonPoint(Action<bool> callback)
    {
        if (actorSummonRecords == null)
        {
            GetActorSummonRecords(() => callback(HasFreeSummon()));
            return;
        }
        callback(HasFreeSummon());
    }

    private bool HasFreeSummon()
    {
        return GetAllSummonFocusVos().Exists(vo => vo.isFirstSummon);
    }

    private void UpdateRecord(ActorSummonRecord record)
    {
        if (actorSummonRecords == null)
        {
            return;
        }
        actorSummonRecords[record.summonFocusId] = record;
        GetAllSummonFocusVos();
        if (actorSummonRecordChanged != null)
            actorSummonRecordChanged();
    }
}
