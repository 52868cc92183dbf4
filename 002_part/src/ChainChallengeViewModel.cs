using System.Collections.Generic;

/// <summary>
/// Chain challenge data, from the chain challenge table and the actor's progress in each stage
/// (a stage is a chapter; status -1 not open, 0 open, 1 passed).
/// </summary>
public class ChainChallengeViewModel : ViewModel
{
    public ChainChallengeViewModel()
    {

    }

    /// <summary>
    /// The challenges of a difficulty model: passed when every stage is passed, open when its first
    /// stage is open, else not open.
    /// </summary>
    public List<ChainChallengeVO> GetChainChallengeVos(int model)
    {
        List<ChainChallengeVO> challenges = new List<ChainChallengeVO>();
        foreach (ChainChallenge challenge in DataHelper.GetChainChallenges())
        {
            if (challenge.model != model)
                continue;
            ChainChallengeVO vo = new ChainChallengeVO();
            vo.chainChallengeId = challenge.id;
            vo.name = challenge.name;
            vo.status = GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_NOT_OPEN;
            if (GetStageStatus(challenge.chapterIds[0]) >= GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_OPEN)
                vo.status = GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_OPEN;
            if (System.Array.TrueForAll(challenge.chapterIds, id => GetStageStatus(id) == GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_PASS))
                vo.status = GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_PASS;
            challenges.Add(vo);
        }
        return challenges;
    }

    /// <summary>
    /// The stages of a challenge in order.
    /// </summary>
    public List<ChainChapterVO> GetChainChapterVos(int chainChallengeId)
    {
        List<ChainChapterVO> chapters = new List<ChainChapterVO>();
        ChainChallenge challenge = DataHelper.GetChainChallenges().Find(c => c.id == chainChallengeId);
        foreach (int chapterId in challenge.chapterIds)
        {
            Chapter chapter = DataHelper.GetChapter(chapterId);
            ChainChapterVO vo = new ChainChapterVO();
            vo.chapterId = chapterId;
            vo.chapterName = chapter.name;
            vo.title = chapter.title;
            vo.status = GetStageStatus(chapterId);
            chapters.Add(vo);
        }
        return chapters;
    }

    private static int GetStageStatus(int chapterId)
    {
        ActorChapter actorChapter = GameData.actor.chapters[chapterId];
        return actorChapter == null ? GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_NOT_OPEN : actorChapter.status;
    }
}
