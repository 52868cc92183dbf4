/*
 * Builds the display model for one arena opponent. TransformArenaActor copies the id, tier and
 * name from an ArenaActor and looks up the hero in team member slot 1 to get a hero name and a
 * summon image. It then turns the team's power into a score-range string whose lower end drops by
 * 10 percent for each team member after the first. The four-argument constructor takes the range
 * and image directly and builds a placeholder player name from the actor id.
 */
using System;
using UnityEngine;

public class ArenaOpponentVO
{
    public ArenaOpponentVO()
    {

    }

    public ArenaOpponentVO(long actorId,int step,string scoreRange,string imageName)
    {
        this.actorId = actorId;
        this.step = step;
        this.scoreRange = scoreRange;
        this.imageName = imageName;
        // The name is a fixed prefix followed by the id, so actor id 42 gets the prefix plus "42".
        this.playerName = "玩家" + this.actorId;
    }

    public long actorId { get; set;}

    public int step { get; set;}

    public string scoreRange { get; set;}

    public string imageName { get; set;}

    public string firstHeroName{ get; set;}

    public string playerName { get; set;}

    public int maxScore { get; set;}

    public int diff { get; set; }

    /// <summary>
    /// This is an instance method, but it ignores the current object and returns a new empty
    /// instance.
    /// </summary>
    public ArenaOpponentVO Initialise()
    {
        return new ArenaOpponentVO();
    }

    /// <summary>
    /// 获取ArenaOpponent传输VO 
    /// </summary>
    /// <param name="arenaActor"></param>
    /// <param name="diff"></param>
    /// <param name="teamMemberCount"></param>
    /// <returns></returns>
    public static ArenaOpponentVO TransformArenaActor(ArenaActor arenaActor, int diff, int teamMemberCount)
    {
        var vo = new ArenaOpponentVO();
        vo.actorId = arenaActor.actor.id;
        vo.step = arenaActor.arenaTier;
        vo.playerName = arenaActor.actor.name;
        try
        {
            // Any exception in this lookup, such as a missing member entry, goes to the catch
            // below. That catch only logs at debug level, so firstHeroName and imageName stay
            // null.
            int heroId = arenaActor.team.members[1].heroId;
            Hero hero = DataHelper.GetHero(heroId);
            if (hero != null)
            {
                vo.firstHeroName = hero.name;
                if (hero.resource != null)
                {
                    vo.imageName = hero.resource.image + "_summon";
                }
                else
                {
                    Log.Error(string.Format("hero {0} resource not find", hero.id));
                    // The same fallback image is used when the hero is not found and when the hero
                    // has no resource, so the opponent card still gets an image.
                    vo.imageName = "image_yuni1_summon";
                }
            }
            else
            {
                Log.Error(string.Format("hero {0} not find", heroId));
                vo.imageName = "image_yuni1_summon";
            }
        }
        catch (Exception e)
        {
            Log.Debug(e);
        }
        int power = arenaActor.team.power;
        // The percentage is 100 minus 10 for each member after the first. For example, power 1000
        // with 3 members gives 100 - 20 = 80, so minScore is 800. The product power * 80 is
        // computed in int before the division by 100.0f.
        int minScore = (int)Math.Floor((power * (100 - (teamMemberCount - 1) * 10) / 100.0f));
        if (power == minScore)
        {
            // With one member the two ends are equal, for example "  +1000", so the single-value
            // form is used with leading spaces instead of "+800~1000".
            vo.scoreRange = "  +" + power;
        }
        else
        {
            vo.scoreRange = "+" + minScore + "~" + power;
        }
            
        vo.maxScore = power;
        vo.diff = diff;  
        return vo;
    } 
}
