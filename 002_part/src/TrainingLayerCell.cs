/*
 * Fills one floor cell of the training tower with a freshly drawn enemy lineup. Locked floors
 * (status -1) are hidden. For the others, RefreshTrainingLevelEnemyData picks one random site of
 * the chapter and turns each defender slot of its site map into a CombatEnemyUnit with a random
 * enemy, level and skill set. The cell then shows the highest level, the highest star, one weapon
 * icon per enemy and the stamina cost. Enemy pools come from the training tower view model, read
 * once in InitComponent. A click opens TrainingDetailView with the chosen site id and the
 * combatEnemies list from the last refresh, and every refresh draws a new lineup.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TrainingLayerCell:CustomComponent
{
    public UIText titleText;
    public UIText nameText;
    public UIText enemyLevelText;
    public UIText staminaText;
    public Image starImage;
    public Image weaponTypeImage;
    public Image staminaImage;
    public Image towerImage;
    public GameObject weaponTypeLayout;
    private UIButton _button;
    /// <summary>
    /// These are read from the view model only in InitComponent and used as the candidate pools in
    /// GetEnemyIdByRoleType.
    /// </summary>
    private Dictionary<int, Enemy> _allEnemy;
    private List<Enemy> _heroEnemy;
    private List<Enemy> _peggyEnemy;
    public TrainingTower trainingTower;
    public ChapterVO chapterVO;
    public Dictionary<int, Site> chapterSites;
    public Site randomSite;
    /// <summary>
    /// Each refresh replaces this with the chosen site map's defender list.
    /// </summary>
    public List<Vector7> defenderBase = new List<Vector7>();
    /// <summary>
    /// This list is cleared and refilled in place on each refresh rather than replaced.
    /// </summary>
    public List<CombatEnemyUnit> combatEnemies = new List<CombatEnemyUnit>();
    /// <summary>
    /// Slot 0 is the prefab's own weapon image; further slots are cloned from it on demand.
    /// </summary>
    public List<Image> weaponTypeList = new List<Image>();
    public int chapterId;
    private TrainingTowerViewModel _viewModel;

    /// <summary>
    /// 按下动画的尺寸大小
    /// </summary>
    public float touchScale = 1.02f;

    protected override void InitComponent()
    {
        _viewModel = Game.ViewModelManager.trainingTowerViewModel;
        _allEnemy = _viewModel.allEnemy;
        _heroEnemy = _viewModel.heroEnemy;
        _peggyEnemy = _viewModel.peggyEnemy;
        // The indexes must match the prefab: texts 0–3 are name, title, enemy level and stamina;
        // images 0–3 are star, weapon type, stamina and tower; objs 0 is the weapon icon layout.
        nameText = uiComponents.texts[0] as UIText;
        titleText = uiComponents.texts[1] as UIText;
        enemyLevelText = uiComponents.texts[2] as UIText;
        staminaText = uiComponents.texts[3] as UIText;
        starImage = uiComponents.images[0];
        weaponTypeImage = uiComponents.images[1];
        staminaImage = uiComponents.images[2];
        towerImage = uiComponents.images[3];
        weaponTypeLayout = uiComponents.objs[0];
        weaponTypeList.Add(weaponTypeImage);

        _button = GetComponent<UIButton>();
        _button.touchedScale = touchScale;
        UIEventTriggerInScrollRect.Get(gameObject).onClick = OnClickTrainingTowerCell;
    }

    //打开爬塔详情
    public void OpenTrainingTowerDetailView()
    {
        // randomSite is set only by RefreshTrainingLevelEnemyData, so a refresh must have run
        // before this is called.
        TrainingSiteDetailVo siteDetailVo = TrainingSiteDetailVo.Initialize(randomSite.id,combatEnemies);
        Game.ViewManager.ShowView<TrainingDetailView>(siteDetailVo, false, true);
    }

    private void OnClickTrainingTowerCell(GameObject go)
    {
        OpenTrainingTowerDetailView();
    }

    public void RefreshTrainingLevelCell(ChapterVO chapterVO)
    {
        this.chapterVO = chapterVO;
        //chapterVO.status: 1(已解锁)，2(已通关), -1 (未解锁)
        if (this.chapterVO.status == -1)
        {
            // A locked floor returns before any enemy generation, so its site and enemy data stay
            // as they were.
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        nameText.text = this.chapterVO.chapterName;
        titleText.text = this.chapterVO.title;
        RefreshTrainingLevelEnemyData();
        RefreshTowerBGImage();
    }

    private void RefreshTowerBGImage()
    {
        string towerBgName = string.Empty;
        // sn 1–3 gives bg_01, 4–6 gives bg_02, 7–9 gives bg_03, and 10 or more gives bg_04; sn 0
        // or below also falls to bg_01.
        if (chapterVO.sn < 4)
        {
            towerBgName = "training_tower_bg_01";
        }
        else if (chapterVO.sn < 7)
        {
            towerBgName = "training_tower_bg_02";
        }
        else if (chapterVO.sn < 10)
        {
            towerBgName = "training_tower_bg_03";
        }
        else
        {
            towerBgName = "training_tower_bg_04";
        }
        UIUtils.SetTSSprite(towerImage, towerBgName);
    }

    public void RefreshTrainingLevelEnemyData()
    {
        chapterSites = DataHelper.GetChapterSites(chapterVO.chapterId);
        // chapterId must be set before GetCombatEnemies, which stamps it on every enemy as teamId.
        chapterId = chapterVO.chapterId;
        randomSite = GetRandomSite(chapterSites);
        SiteMap siteMap = randomSite.siteMap;
        defenderBase = siteMap.defenderBase;
        GetCombatEnemies(defenderBase);
        Log.Debug(string.Format("第{0}层SiteID: {1}", chapterVO.sn, randomSite.id));
        Log.Debug(string.Format("第{0}层敌人数据: {1}", chapterVO.sn, JSON.Encode(combatEnemies)));
        // Max over an empty sequence throws, so the chosen site map must hold at least one
        // defender. The level shown is the highest enemy level on the floor.
        enemyLevelText.text = Game.LOC_TEXT("TRAINING_TOWER_VIEW_01") + GetTrainingLayerLevel(combatEnemies).ToString();
        // The sprite name carries the highest enemy star, for example a maximum of 4 gives
        // "icon_star_4".
        UIUtils.SetSprite(starImage, "icon_star_" + GetTrainingLayerStar(combatEnemies));
        RefreshTrainingLayerEnemyType(combatEnemies);
        RefreshCostStamina(randomSite);
    }

    private void RefreshCostStamina(Site site)
    {
        staminaText.text = site.consumeStamina.ToString();
    }

    private Site GetRandomSite(Dictionary<int, Site> chapterSites)
    {
        int count = chapterSites.Count;
        // 这是一个随机的数,UnityEngine需要2个参数
        int randomNum = UnityEngine.Random.Range(0, count) + 1;
        // Unity's int Range excludes its upper bound, so this yields 1..count and assumes the site
        // keys run consecutively from 1. For example, 3 sites give key 1, 2 or 3. An empty
        // dictionary gives 0 + 1 and a failed lookup of key 1.
        return chapterSites[randomNum];
    }

    private void GetCombatEnemies(List<Vector7> defenderBase)
    {
        combatEnemies.Clear();
        for (int i = 0; i < defenderBase.Count; i++)
        {
            int enemyId = GetEnemyIdByRoleType(defenderBase[i].type, defenderBase[i].arms, defenderBase[i].star);
            CombatEnemy combatEnemy = GetCombatEnemyByEnemyID(enemyId, defenderBase[i].star, defenderBase[i].minlv,defenderBase[i].maxlv);
            // Instance ids are 1000000 plus the slot index (slot 2 gives 1000002), so they are
            // unique only within this floor.
            combatEnemy.instanceId = 1000000 + i;
            combatEnemy.teamId = chapterId;
            CombatEnemyUnit enemyUnit = new CombatEnemyUnit();
            enemyUnit.combatEnemy = combatEnemy;
            enemyUnit.x = defenderBase[i].x;
            enemyUnit.y = defenderBase[i].y;
            combatEnemies.Add(enemyUnit);
        }
    }

    private int GetTrainingLayerLevel(List<CombatEnemyUnit> combatEnemies)
    {
        return combatEnemies.Select((CombatEnemyUnit t) => t.combatEnemy.level).Max();
    }

    private int GetTrainingLayerStar(List<CombatEnemyUnit> combatEnemies)
    {
        return combatEnemies.Select((CombatEnemyUnit t) => t.combatEnemy.star).Max();
    }

    private void RefreshTrainingLayerEnemyType(List<CombatEnemyUnit> combatEnemies)
    {
        // Image slots are reused or grown; slots past this floor's enemies are hidden below.
        for (int i = 0; i < combatEnemies.Count; i++)
        {
            Image typeImage;
            if (i < weaponTypeList.Count)
            {
                typeImage = weaponTypeList[i];
            }
            else
            {
                // The clone is parented under the layout without keeping world position, and its
                // sprite is replaced just below.
                typeImage = Instantiate(weaponTypeImage, weaponTypeLayout.transform, false);
                weaponTypeList.Add(typeImage);
            }
            Enemy enemy = DataHelper.GetEnemy(combatEnemies[i].combatEnemy.id);
            // When the weapon resource is missing, the error is logged and the slot is still shown
            // with whatever sprite it already had.
            if (enemy.roleWeapon.resource != null)
            {
                UIUtils.SetOnceSprite(typeImage, enemy.roleWeapon.resource.icon1);
            }
            else
            {
                Log.Error(String.Format("{0}ResourceCode not found", enemy.roleWeapon.resourceCode));
            }
            typeImage.gameObject.SetActive(true);
        }
        for (int i = combatEnemies.Count; i < weaponTypeList.Count; i++)
        {
            weaponTypeList[i].gameObject.SetActive(false);
        }
    }

    private int GetEnemyLevel(int minLevel, int maxLevel)
    {
        // Unity's int Range excludes its upper bound, so the +1 makes maxLevel reachable: for
        // example, 10 and 20 give a level from 10 to 20.
        return UnityEngine.Random.Range(minLevel, maxLevel + 1);
    }

    private int GetEnemyIdByRoleType(int roleType,int armType,int star)
    {
        int enemyID;
        List<Enemy> enemies = new List<Enemy>();
        // The mini type draws from the peggy pool and the hero type from the hero pool, each
        // filtered by arm unless armType is 0. Role type 0 takes every enemy regardless of arm.
        // Any other role type leaves the pool empty, and the method returns 0.
        if (roleType == CombatConstant.COMBAT_ROLE_TYPE_MINI)
        {
            foreach (var enemy in _peggyEnemy)
            {
                if (armType != 0)
                {
                    if (enemy.arm == armType)
                    {
                        enemies.Add(enemy);
                    }
                }
                else
                {
                    enemies.Add(enemy);
                }
            }
        }
        else if (roleType == CombatConstant.COMBAT_ROLE_TYPE_HERO)
        {
            foreach (var enemy in _heroEnemy)
            {
                if (armType != 0)
                {
                    if (enemy.arm == armType)
                    {
                        enemies.Add(enemy);
                    }
                }
                else
                {
                    enemies.Add(enemy);
                }
            }
        }
        else if (roleType == 0)
        {
            enemies = Utils.Map(_allEnemy, (Enemy enemy) => enemy);

        }
        if (enemies.Count == 0)
        {
            return 0;
        }
        else
        {
            EnemyStar enemyStar;
            // Draws again until the chosen enemy has a star entry for the requested star (0 is the
            // default 5, as in GetCombatEnemyByEnemyID); this never ends if no candidate has one.
            do
            {
                int randomNum = UnityEngine.Random.Range(0, enemies.Count);
                enemyID = enemies[randomNum].id;
                enemyStar = DataHelper.GetEnemyStar(enemyID, star == 0 ? 5 : star);
            } while (enemyStar == null);
            return enemyID;
        }
    }

    /// <summary>
    /// enemy是CombatEnemy，没有关联EnemyVo
    /// </summary>
    /// <param name="enemyID"></param>
    /// <param name="star"></param>
    /// <returns></returns>
    private CombatEnemy GetCombatEnemyByEnemyID(int enemyID, int star,int minLevel,int maxLevel)
    {
        // A zero in any field means its default: star 5, levels 10–20. For example, star 0, minlv
        // 0 and maxlv 30 become star 5 and a level from 10 to 30.
        if (star == 0)
        {
            star = 5;
        }
        if (minLevel == 0)
        {
            minLevel = 10;
        }
        if (maxLevel == 0)
        {
            maxLevel = 20;
        }
        CombatEnemy enemy = new CombatEnemy();
        Enemy enemyConfig = DataHelper.GetEnemy(enemyID);
        enemy.star = star;
        enemy.id = enemyConfig.id;
        enemy.roleType = enemyConfig.roleType;
        EnemyStar enemyStar = DataHelper.GetEnemyStar(enemyID, enemy.star);
        // With no star entry, the error is logged and both skill lists stay unset, but a level is
        // still assigned.
        if (enemyStar == null)
        {
            Log.Error(enemy.star+"star EnemyStar is not exit: ",enemyID);
        }
        else
        {
            List<RoleSkill> exclusiveSkills = enemyStar.exclusiveSkills;
            enemy.exclusiveSkills = exclusiveSkills;
            enemy.skills = GetEnemySkills(enemyID, enemy.star, enemy.roleType);
        }

        enemy.level = GetEnemyLevel(minLevel, maxLevel);
        return enemy;
    }

    /// <summary>
    /// 根据ID获取对应的技能
    /// 1.获取当前敌人的武器，颜色，等级,已配置的随机技能。
    /// 2.通过计算得出剩余技能数，能装备的剩余技能等级。
    /// 3.技能等级池随机技能等级，再根据技能等级等随机技能。
    /// </summary>
    /// <returns>返回随机出来的技能</returns>
    private List<RoleSkill> GetEnemySkills(int enemyID, int star, int roleType)
    {
        List<RoleSkill> enemySkillList = new List<RoleSkill>();
        EnemyStar enemyStar = DataHelper.GetEnemyStar(enemyID, star);
        // Only the random skills are returned; the fixed exclusive skills are stored separately on
        // the enemy by the caller.
        List<RoleSkill> configSkill = enemyStar.exclusiveSkills;
        // For example, skillAmount 4 with 1 exclusive skill asks for 3 random skills.
        int emptySkillCount = enemyStar.skillAmount - configSkill.Count;
        List<RoleSkillCategory> equip_allSkillCate = GetAllEquipSkillCategory(enemyID);
        List<int> skillTypeList = new List<int>();
        //能够装备的所有技能
        Dictionary<int, List<RoleSkillCategory>> equip_typeSkillCateDic =
            new Dictionary<int, List<RoleSkillCategory>>();
        //大招+普攻=1 被动=2 主动=3 连击=4 禁忌=5 觉醒=6 舞蹈=7
        for (int i = 1; i <= 7; i++)
        {
            List<RoleSkillCategory> skillCategories = GetSkillCategoryByType(i,equip_allSkillCate);
            equip_typeSkillCateDic.Add(i,skillCategories);
        }
        // Only types that have at least one equippable category can be drawn.
        foreach (var item in equip_typeSkillCateDic)
        {
            if (item.Value.Count!=0)
            {
                skillTypeList.Add(item.Key);
            }
        }
        foreach (var skill in configSkill)
        {
            // Each type appears at most once in skillTypeList, so a single exclusive skill of a
            // type removes that type. The random skills therefore never repeat a type already
            // covered.
            if (skillTypeList.Contains(skill.skillType))
            {
                skillTypeList.Remove(skill.skillType);
            }
        }
        if (roleType == CombatConstant.COMBAT_ROLE_TYPE_MINI
            && skillTypeList.Contains(CombatConstant.SKILL_TYPE_ULT))
        {
            skillTypeList.Remove(CombatConstant.SKILL_TYPE_ULT);
        }
        // Each random skill comes from a different type in shuffled order.
        List<int> randomSkillType = ListRandom(skillTypeList);
        for (int i = 0; i < emptySkillCount; i++)
        {
            // With fewer types than empty slots, fewer skills come back: for example, 3 empty
            // slots and 2 available types give 2 skills.
            if (i<=randomSkillType.Count-1)
            {
                int index = randomSkillType[i];
                List<RoleSkillCategory> skillCateList = equip_typeSkillCateDic[index];
                int randomIndex = UnityEngine.Random.Range(0, skillCateList.Count);
                RoleSkill randomSkill = GetSkillInSkillCategoryByStar(star, skillCateList[randomIndex]);
                // A null pick is logged and still added, so the returned list can contain null
                // entries.
                if (randomSkill == null)
                {
                    Log.Error("SkillCate找不到星级为"+star+"的技能:"+skillCateList[randomIndex].id);
                }
                enemySkillList.Add(randomSkill);
            }
        }
        return enemySkillList;
    }

    /// <summary>
    /// 对象中随机数
    /// </summary>
    /// <param name="myList"></param>
    /// <returns></returns>
    private List<int> ListRandom(List<int> myList)
    {
        // Shuffles the list in place and returns the same list.
        System.Random random = new System.Random();
        int randomIndex = 0;
        int temp = 0;

        // Each position j swaps with a random index from j to the end, so every ordering can
        // result.
        for (int j = 0; j < myList.Count; j++)
        {
            randomIndex = random.Next(j, myList.Count);
            if (randomIndex != j)
            {
                temp = myList[j];
                myList[j] = myList[randomIndex];
                myList[randomIndex] = temp;
            }
        }
        return myList;
    }
    /// <summary>
    /// 根据星级取技能
    /// </summary>
    /// <param name="star"></param>
    /// <param name="skillCategory"></param>
    /// <returns></returns>
    private RoleSkill GetSkillInSkillCategoryByStar(int star, RoleSkillCategory skillCategory)
    {
        RoleSkill selfSkill;
        // For example, 5 skills at star 3 give index 3, and star 1 gives index 1. Any index of 1
        // or below picks skills[1], so skills[0] is never chosen.
        int index = skillCategory.skills.Count - (5 - star);
        if (index <= 1)
        {
            selfSkill = skillCategory.skills[1];
        }
        else
        {
            selfSkill = skillCategory.skills[index];
        }
        return selfSkill;
    }

    /// <summary>
    /// 通过EnemyID获取所有可以装备的SkillCategory
    /// </summary>
    /// <param name="enemyID"></param>
    /// <returns></returns>

    private List<RoleSkillCategory> GetAllEquipSkillCategory(int enemyID)
    {
        // A category is kept only when its weapons, colors and arms arrays contain the enemy's
        // weapon, color and arm respectively. Categories with any null array are skipped.
        List<RoleSkillCategory> skillCategories = new List<RoleSkillCategory>();
        Enemy enemy = DataHelper.GetEnemy(enemyID);
        Dictionary<int, RoleSkillCategory> roleSkillCategories = DataHelper.GetRoleSkillCategories();
        foreach (var item in roleSkillCategories)
        {
            if (item.Value.weapons == null
                ||item.Value.colors == null
                ||item.Value.arms == null)
            { continue;}
            for (int i = 0; i < item.Value.weapons.Length; i++)
            {
                if (item.Value.weapons[i] == enemy.weapon)
                {
                    for (int j = 0; j < item.Value.colors.Length; j++)
                    {
                        if (item.Value.colors[j] == enemy.color)
                        {
                            int l = item.Value.arms.Length;
                            for (int n = 0; n < l; ++n)
                            {
                                if (item.Value.arms[n] == enemy.arm)
                                {
                                    skillCategories.Add(item.Value);
                                    // The breaks stop each search at its first match, so a
                                    // category is added at most once.
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }
        }
        return skillCategories;
    }

    /// <summary>
    /// 根据类型获取技能
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private List<RoleSkillCategory> GetSkillCategoryByType(int type, List<RoleSkillCategory> skillCategories)
    {
        // Categories keep the order of the input list.
        List<RoleSkillCategory> categories = new List<RoleSkillCategory>();
        foreach (var item in skillCategories)
        {
            if (item.skillType == type)
            {
                categories.Add(item);
            }
        }
        return categories;
    }

	public override void Clean ()
	{
		base.Clean ();

		// The reset covers every weapon icon slot, including clones made during refreshes.
		UIUtils.SetLucidSprite (towerImage);
		weaponTypeList.ForEach (UIUtils.SetLucidSprite);
	}
}
