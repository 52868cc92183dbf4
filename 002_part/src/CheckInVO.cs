/// <summary>
/// One day of the check-in calendar: its reward and status (GameConstant.CHECKIN_STATUS_*:
/// -1 not reached, 0 today, 1 claimed).
/// </summary>
public class CheckInVO
{
    public AwardVO award { get; set; }
    public int status { get; set; }

    public CheckInVO()
    {
    }

    public static CheckInVO Initialize(Reward reward, int status)
    {
        CheckInVO vo = new CheckInVO();
        vo.award = AwardVO.Initialize(reward);
        vo.status = status;
        return vo;
    }
}
