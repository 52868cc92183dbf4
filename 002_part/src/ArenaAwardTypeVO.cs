/*
 * Holds one arena reward bracket: a type key, score, rank and percent bounds, a preformatted range
 * string for each, the awards list, an icon and a tier. Three static factories build placeholder
 * entries for rank, attack-score and defence-score rewards. Each factory sets only the type key,
 * the icon and a false isCurrent flag, so bounds and tier stay zero and awards stays null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaAwardTypeVO
{
    public ArenaAwardTypeVO()
    {

    }

    public string arenaAwardType { get; set;}

    public int maxScore { get; set;}

    public int minScore { get; set;}

    /// <summary>
    /// Nothing here derives scoreRange from minScore and maxScore, so whoever fills the bounds must
    /// keep this string in step; the same holds for rankRange and percentRange.
    /// </summary>
    public string scoreRange { get; set; }

    public int minRank { get; set;}

    public int maxRank { get; set;}

    public string rankRange { get; set; }

    public int minPercent { get; set;}

    public int maxPercent { get; set;}

    public string percentRange{ get; set; }

    public bool isCurrent { get; set;}

    public List<AwardVO> awards { get; set;}

    public string icon { get; set;}

    public int tier { get; set;}

    /// <summary>
    /// 发排名奖励时 创建的跳板ArenaAwardTypeVO
    /// </summary>
    /// <returns></returns>
    public static ArenaAwardTypeVO InitializeRankVO()
    {
        ArenaAwardTypeVO vo = new ArenaAwardTypeVO();
        vo.arenaAwardType = "award_type_rank_score";
        vo.isCurrent = false;
        vo.icon = "icon_arena_rank";
        return vo;
    }

    /// <summary>
    /// 发进攻积分奖励时 创建的跳板ArenaAwardTypeVO
    /// </summary>
    /// <returns></returns>
    public static ArenaAwardTypeVO InitializeAttackScoreVO()
    {
        // The attack and defence placeholders share one icon and differ only in their type key, so
        // code that tells them apart must read arenaAwardType.
        ArenaAwardTypeVO vo = new ArenaAwardTypeVO();
        vo.arenaAwardType = "award_type_attack_score";
        vo.isCurrent = false;
        vo.icon = "icon_arena_score";
        return vo;
    }

    /// <summary>
    /// 发放守卫积分奖励时 创建的跳板ArenaAwardTypeVO
    /// </summary>
    /// <returns></returns>
    public static ArenaAwardTypeVO InitializeDefenceScoreVO()
    {
        ArenaAwardTypeVO vo = new ArenaAwardTypeVO();
        vo.arenaAwardType = "award_type_defence_score";
        vo.isCurrent = false;
        vo.icon = "icon_arena_score";
        return vo;
    }
}
