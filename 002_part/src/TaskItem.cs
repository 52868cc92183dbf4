/*
 * Renders one reusable task row of a scrolling table. InitComponent binds the row's widgets once,
 * and UpdateTaskItem then fills them from a TaskVO and its Task data. UpdateTaskItem measures the
 * description to set the row height, shows the reward, and finally assigns status, whose setter
 * redraws the state-specific parts. A click on the row claims the reward only in the claimable
 * state, and the challenge button jumps to the task's path.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : TableViewCell
{

    public UIText taskIntroduceText;
    public UIText taskNameText;
    public UIText taskScheduleText;
    public UIText awardAmountText;
    public UIText claimedText; //已领取
    public Image completedImage;
    public Image awardImage;
    public Image itemBG; //cell背景
    public GameObject awardBG;
    public HeroHeadItem heroHeadItem;
    public UIButton challengeBtn;
    public TaskVO taskVO;
    public Task task;
    private int _status;

    /// <summary>
    /// Base row height with no description; the description's preferred height is added on top of
    /// it.
    /// </summary>
    private float heightFix = 245;
    private float _height = 245;
    public float height { get {
            return _height; }
        set { _height = value; }
    }

    public int status
    {
        get { return _status; }
        set
        {
            SetTaskItemStatus(value);
            _status = value;
        }
    }

    /// <summary>
    /// Must run once before UpdateTaskItem. The widget indices follow the order of the UIComponents
    /// lists on this object.
    /// </summary>
    public void InitComponent()
    {
        UIComponents components = GetComponent<UIComponents>();
        taskNameText = components.texts[0] as UIText;
        taskScheduleText = components.texts[1] as UIText;
        taskIntroduceText = components.texts[2] as UIText;

        claimedText = components.texts[3] as UIText;
        claimedText.text = Game.LOC_TEXT("TASK_VIEW_11");

        awardAmountText = components.texts[4] as UIText;

        challengeBtn = components.buttons[0] as UIButton;
        challengeBtn.buttonText.text = Game.LOC_TEXT("BTN_57");

        completedImage = components.images[0];
        awardImage = components.images[1];
        itemBG = components.images[2];
        awardBG = components.objs[0];
        heroHeadItem = components.objs[1].AddComponent<HeroHeadItem>();
        heroHeadItem.Initialize();

        UIEventTriggerInScrollRect.Get(challengeBtn).onClick = OnClickChallenge;
        UIEventTriggerInScrollRect.Get(this).onClick = OnClickTaskItem;
    }

    public void UpdateTaskItem(TaskVO taskVO)
    {
        this.taskVO = taskVO;
        Task task = DataHelper.GetTask(taskVO.taskId);
        this.task = task;
        // The height is computed here so the table can read it right after this call returns.
        height = GetTaskItemHeight(task.description);

        taskNameText.text = task.title;
        taskIntroduceText.text = task.description;
        // Runs before the status is set, because the awarded state hides the reward widgets that
        // UpdateAward has just shown.
        UpdateAward();
        // Set last, because the setter calls SetTaskItemStatus, which reads the taskVO and task
        // assigned above.
        status = taskVO.status ;
    }

    /// <summary>
    /// 刷新当前cell的奖励
    /// </summary>
    private void UpdateAward()
    {
        // Only the task's first reward is displayed.
        Reward reward = task.rewards[0];
        AwardVO awardVo = AwardVO.Initialize(reward);

        // Both reward displays are hidden first, so a reused cell never keeps the previous task's
        // reward.
        awardBG.gameObject.SetActive(false);
        heroHeadItem.gameObject.SetActive(false);

        //判断奖励类型
        if (awardVo.awardType == (int)GameData_Reward_item_type.Hero)
        {
            heroHeadItem.UpdateAwardHero(awardVo);
            heroHeadItem.gameObject.SetActive(true);
        }
        else
        {
            awardAmountText.text = awardVo.amount.ToString();
            UIUtils.SetSprite(awardImage, awardVo.icon);
            awardBG.gameObject.SetActive(true);
        }
    }

    private float GetTaskItemHeight(string describe)
    {

        // With no description, the text is hidden and the row keeps the base height of 245.
        if (string.IsNullOrEmpty(describe) )
        {
            taskIntroduceText.gameObject.SetActive(false);
            return heightFix;
        }
            taskIntroduceText.gameObject.SetActive(true);
            // The text must be set before preferredHeight is read, since that value is measured
            // from it. For example, a preferred height of 60 gives a row of 305.
            taskIntroduceText.text = describe;
            return  taskIntroduceText.preferredHeight + heightFix;
        

    }

    /// <summary>
    /// 设置当前cell的状态
    /// </summary>
    /// <param name="status">状态：0未接取,1未完成,2可领,3已领取</param>
    private void SetTaskItemStatus(int status)
    {
        // Every state-specific widget is hidden first. A status outside the three cases below
        // leaves all three hidden and keeps the earlier background and schedule text.
        completedImage.gameObject.SetActive(false);
        challengeBtn.gameObject.SetActive(false);
        claimedText.gameObject.SetActive(false);
        string progress = string.Empty;
        // When the task has no progress value, 0 is filled into the progress template instead.
        if (!Utils.IsEmpty(taskVO.progress))
        {
            progress = StringUtils.fmt(task.progressTemplate, taskVO.progress);
        }
        else
        {
            progress = StringUtils.fmt(task.progressTemplate, 0);
        }
        switch (status)
        {
            case GameConstant.TASK_STATUS_ACCEPT:
                // The challenge button appears only when the task has a path to go to.
                if(!string.IsNullOrEmpty(task.path))
                {
                    challengeBtn.gameObject.SetActive(true);
                }
                // Alpha is reset to full in the sprite callback, because a reused cell may still
                // carry the 0.6 dimming of the awarded state.
                UIUtils.SetSprite(itemBG, "task_item_bg_01", false, () => { itemBG.CrossFadeAlpha(1, 0, true); });
                taskScheduleText.text = Game.LOC_TEXT("TASK_VIEW_02",progress);
                break;
            case GameConstant.TASK_STATUS_COMPLETED:
                UIUtils.SetSprite(itemBG, "task_item_bg_02", false, () => { itemBG.CrossFadeAlpha(1, 0, true); });
                taskScheduleText.text = Game.LOC_TEXT("TASK_VIEW_01");
                break;
            case GameConstant.TASK_STATUS_AWARDED:
                UIUtils.SetSprite(itemBG, "task_item_bg_02", false, () => { itemBG.CrossFadeAlpha(0.6f, 0, true); });
                taskScheduleText.text = Game.LOC_TEXT("TASK_VIEW_01");
                completedImage.gameObject.SetActive(true);
                awardBG.gameObject.SetActive(false);
                heroHeadItem.gameObject.SetActive(false);
                claimedText.gameObject.SetActive(true);

                break;
        }
    }


    /// <summary>
    /// 点击挑战按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickChallenge(GameObject go)
    {
        GameUtil.GotoPath(task.path);
    }

    /// <summary>
    /// 点击任务item，当任务已完成时，领取奖励
    /// </summary>
    /// <param name="go"></param>
    private void OnClickTaskItem(GameObject go)
    {
        // Only TASK_STATUS_COMPLETED sends a claim; a click in any other state does nothing.
        if (status == GameConstant.TASK_STATUS_COMPLETED) //可领取
        {
            Game.ViewModelManager.taskViewModel.ClaimTaskAward(taskVO.taskId);

        }
        else
        {
            return;
        }
        
    }
    
    public void Clean() {
        heroHeadItem.Clean();
    }
}
