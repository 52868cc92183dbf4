using System;
using System.Collections.Generic;

/// <summary>
/// Daily check-in data, from GameData.actor.checkInRecord: value is the days checked in (30-day
/// cycles), time the server time (ms) from which the next check-in is allowed.
/// </summary>
public class CheckInViewModel : ViewModel
{
    private const int CYCLE_DAYS = 30;

    public CheckInViewModel()
    {

    }

    /// <summary>
    /// True while today's check-in has not been claimed.
    /// </summary>
    public bool CheckCanCheckIn()
    {
        TimeValue record = GameData.actor.checkInRecord;
        return record == null || record.time <= TimeUtil.ServerMilliseconds;
    }

    /// <summary>
    /// The day of the cycle to claim next (1 again after a finished cycle).
    /// </summary>
    public int checkDay
    {
        get
        {
            TimeValue record = GameData.actor.checkInRecord;
            return record == null ? 1 : record.value % CYCLE_DAYS + 1;
        }
    }

    /// <summary>
    /// One entry per day of the cycle: claimed days 1, today 0 (when it can be claimed), the rest
    /// -1.
    /// </summary>
    public List<CheckInVO> GetCheckInData()
    {
        TimeValue record = GameData.actor.checkInRecord;
        bool canCheckIn = CheckCanCheckIn();
        int claimed = record == null ? 0 : record.value % CYCLE_DAYS;
        // A finished cycle stays shown as finished until the next check-in is allowed.
        if (claimed == 0 && record != null && record.value != 0 && !canCheckIn)
        {
            claimed = CYCLE_DAYS;
        }
        List<CheckInVO> list = new List<CheckInVO>();
        List<Reward> rewards = DataHelper.GetCheckInRewards();
        for (int i = 0; i < rewards.Count; i++)
        {
            int day = i + 1;
            int status = GameConstant.CHECKIN_STATUS_CANNOTCHECKED;
            if (day <= claimed)
            {
                status = GameConstant.CHECKIN_STATUS_CHECKED;
            }
            else if (day == claimed + 1 && canCheckIn)
            {
                status = GameConstant.CHECKIN_STATUS_CHECKING;
            }
            list.Add(CheckInVO.Initialize(rewards[i], status));
        }
        return list;
    }

    /// <summary>
    /// Claims a day; the new check-in record (also the answer) and the rewards come in the changes,
    /// which GameUtil.CheckResponse applies.
    /// </summary>
    public void ClaimCheckIn(int day, Action<List<AwardVO>> callback)
    {
        HUDView.Show();
        GameService.CheckIn(day, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorTimeAttribute> result = response.message as Result<ActorTimeAttribute>;
                callback(GameUtil.InitializeCombatAcquisition(result.changes == null ? null : result.changes.acquisitions));
            }
        });
    }
}
