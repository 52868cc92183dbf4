/*
 * Shows a queue of completed tasks one at a time in a dialog. OnEnter takes the change list and a
 * close callback from the view data and shows the first entry; each confirm click plays the close
 * effect and hands it the step that shows the next entry, and the dialog closes once the list is
 * empty. Entries whose actor task cannot be found are logged and skipped. The list is consumed:
 * entries are removed from the caller's list object itself. The close callback runs once, on exit
 * completion, and is then cleared.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

public class TaskCompleteView : Dialog
{
    public const string UI_RES_NAME = "TaskCompletePanel";

    private Image _completeImage;

    private UIText _titleText;
    private UIText _taskNameText;
    private UIText _taskDescribeText;

    private UIText _sliderText;

    private UIText _awardText;
    private UIText _awardAmountText;
    private UIText _describeText;

    private Slider _taskProgress;
    private Image _awardImage;

    private UIButton _confirmButton;

    private Action _closedCallback;
    private HeroHeadItem _heroHeadItem;

    /// <summary>
    /// Pending entries; the head is removed as it is shown, and the field is set to null on exit
    /// completion.
    /// </summary>
    private List<TaskChangeVO> _vos;


    public TaskCompleteView() : base()
    {
    }

    public override void Init()
    {
        base.Init();
        InitComponent();
    }


    private void InitComponent()
    {
        this._confirmButton = this.uiComponents.buttons[0] as UIButton;

        this._titleText = this.uiComponents.texts[0] as UIText;
        this._taskNameText = this.uiComponents.texts[1] as UIText;
        this._taskDescribeText = this.uiComponents.texts[2] as UIText;

        this._sliderText = this.uiComponents.texts[3] as UIText;
        this._awardText = this.uiComponents.texts[4] as UIText;
        this._awardAmountText = this.uiComponents.texts[5] as UIText;
        this._describeText = this.uiComponents.texts[6] as UIText;

        this._taskProgress = this.uiComponents.sliders[0];
        this._awardImage = this.uiComponents.images[0];

        // The hero head item is attached to the first object in uiComponents.objs and is used only
        // for hero rewards.
        this._heroHeadItem = this.uiComponents.objs[0].AddComponent<HeroHeadItem>();
        this._heroHeadItem.Initialize();

        InitStaticalLabels();
    }

    private void InitStaticalLabels()
    {
        this._titleText.text = Game.LOC_TEXT("TASK_VIEW_04");
        this._awardText.text = Game.LOC_TEXT("TASK_VIEW_05");
        this._describeText.text = Game.LOC_TEXT("TASK_VIEW_06");
        this._confirmButton.buttonText.text = Game.LOC_TEXT("BTN_01");
    }


    public override void OnEnter()
    {
        base.OnEnter();

        // The view data must be this exact tuple type, otherwise the cast throws.
        Tuple<List<TaskChangeVO>, Action> tuple = (Tuple<List<TaskChangeVO>, Action>)this.data;

        this._vos = tuple.First;
        this._closedCallback = tuple.Second;

        RefreshTaskCompleteView();
    }


    public override void AddListener()
    {
        base.AddListener();

        UIEventTrigger.Get(this._confirmButton).onClick = OnClickConfirm;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        UIEventTrigger.Get(this._confirmButton).onClick = null;
    }

    private void RefreshTaskCompleteView()
    {
        // Removing the entry before showing it makes every refresh advance the queue; the
        // recursive call on a missing actor task skips such entries in a row until one is found or
        // the list runs out and the dialog closes.
        if (this._vos.Count > 0)
        {
            TaskChangeVO vo = this._vos[0];

            this._vos.RemoveAt(0);

            int taskId = vo.taskId;
            Task task = DataHelper.GetTask(taskId);
            ActorTask actorTask = GameData.actor.GetActorTask(task.type, taskId);

            if (actorTask != null)
            {
                this._taskNameText.text = task.name + "-" + task.title;
                this._taskDescribeText.text = task.description;

                if (actorTask.progress != null)
                {
                    // A completed task shows its slider full, 1 of 1, while the text is filled
                    // from the task's progress template.
                    this._taskProgress.maxValue = 1f;
                    this._taskProgress.value = 1f;
                    this._sliderText.text = StringUtils.fmt(task.progressTemplate, actorTask.progress);
                    this._taskProgress.gameObject.SetActive(false);
                }
                else
                {
                    this._taskProgress.gameObject.SetActive(false);
                }

                PlayOpenEffect();
                RefreshAward(task);
            }
            else
            {
                Log.Warn(" !!! actorTask not found !");
                this.RefreshTaskCompleteView();
            }
        }
        else 
        {
            this.Close();
        }
    }

    private void RefreshAward(Task task)
    {
        // Only the first reward is shown, so every task reaching this view needs at least one
        // reward.
        Reward reward = task.rewards[0];
        AwardVO vo = AwardVO.Initialize(reward);
        // Both reward displays are hidden first so the previous entry's display does not linger;
        // the image is shown again only once its sprite has been set.
        this._awardImage.gameObject.SetActive(false);
        this._heroHeadItem.gameObject.SetActive(false);
        if (vo.awardType == (int)RoleType.HERO)
        {
            this._heroHeadItem.UpdateAwardHero(vo);
            this._heroHeadItem.gameObject.SetActive(true);
        }
        else
        {
            UIUtils.SetSprite(this._awardImage, vo.icon, false, () =>
            {
                this._awardImage.gameObject.SetActive(true);
            });
            this._awardAmountText.text = vo.amount.ToString();
        }
    }

    private void OnClickConfirm(GameObject go)
    {
        // The next entry, or Close when none remain, runs through the action given to
        // PlayCloseEffect.
        PlayCloseEffect(this.RefreshTaskCompleteView);
    }

    public override void OnExit()
    {
        base.OnExit();
        GameUtil.CleanHeroHeadWeaponSprites(this.gameObject);

    }

    public override void OnExitComplete()
    {
        base.OnExitComplete();

        this._vos = null;
        if (this._closedCallback != null)
        {
            // Called after the dialog has fully exited, so the caller can chain its next step.
            this._closedCallback();
        }
        this._closedCallback = null;
    }
}
