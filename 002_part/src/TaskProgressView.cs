/*
 * Shows queued task progress changes one at a time, animating the slider and a "current/total"
 * label from the previous progress to the new one. OnEnter takes the change list and a close
 * callback from the view data; each allowed confirm click shows the next entry and the dialog
 * closes when the list is empty, consuming the caller's list object. Confirm is ignored while
 * _isPlay is true; it is cleared when the label tween completes or at once when nothing is
 * animated. Entries with no actor task are logged and skipped, and the close callback runs once on
 * exit completion.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using DG.Tweening;

public class TaskProgressView : Dialog
{
    public const string UI_RES_NAME = "TaskProgressPanel";

    private UIText _titleText;
    private UIText _taskNameText;
    private UIText _taskDescribeText;

    private UIText _sliderText;

    private UIText _awardText;
    private UIText _awardAmountText;

    private Slider _taskProgress;
    private Image _awardImage;

    private UIButton _confirmButton;
    private Action _closedCallback;
    private HeroHeadItem _heroHeadItem;

    /// <summary>
    /// Both progress values come from parsing the entry's string fields with int.Parse, which
    /// throws on text that is not an integer.
    /// </summary>
    private int _lastTaskProgress;
    private int _currentTaskProgress;
    private Tween _tween;

    /// <summary>
    /// Gate for confirm clicks: true while the progress animation for the current entry is running.
    /// </summary>
    Boolean _isPlay = true;

    private List<TaskChangeVO> _vos;

    public TaskProgressView() : base()
    {
    }

    public override void Init()
    {
        base.Init();
        InitComponent();
    }

    private void InitComponent()
    {
        this._confirmButton = (UIButton)this.uiComponents.buttons[0];

        this._titleText = (UIText)this.uiComponents.texts[0];
        this._taskNameText = (UIText)this.uiComponents.texts[1];
        this._taskDescribeText = (UIText)this.uiComponents.texts[2];

        this._sliderText = (UIText)this.uiComponents.texts[3];

        this._awardText = (UIText)this.uiComponents.texts[4];
        this._awardAmountText = (UIText)this.uiComponents.texts[5];

        this._taskProgress = this.uiComponents.sliders[0];
        this._awardImage = this.uiComponents.images[0];

        //设置静态文本信息
        this._titleText.text = Game.LOC_TEXT("TASK_VIEW_07");
        this._awardText.text = Game.LOC_TEXT("TASK_VIEW_05");
        this._confirmButton.buttonText.text = Game.LOC_TEXT("BTN_01");

        this._heroHeadItem = this.uiComponents.objs[0].AddComponent<HeroHeadItem>();
        this._heroHeadItem.Initialize();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Tuple<List<TaskChangeVO>, Action> tuple = (Tuple<List<TaskChangeVO>, Action>)this.data;

        this._vos = tuple.First;
        this._closedCallback = tuple.Second;

        RefreshTaskProgressView();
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

    private void RefreshTaskProgressView()
    {
        if (this._vos.Count > 0)
        {
            // 刷新界面
            PlayOpenEffect();
            TaskChangeVO vo = this._vos[0];

            this._vos.RemoveAt(0);

            int taskId = vo.taskId;
            Task task = DataHelper.GetTask(taskId);
            ActorTask actorTask = GameData.actor.GetActorTask(task.type, taskId);

            if (actorTask != null)
            {
                this._lastTaskProgress = int.Parse(vo.lastProgress);
                this._currentTaskProgress = int.Parse(vo.currentProgress);
                 // Set again per entry so a new entry blocks confirm until its own animation
                 // finishes.
                 this._isPlay =true;

                this._taskNameText.text = task.name + "-" + task.title;
                this._taskDescribeText.text = task.description;

                // A requirement of 0 means the task has no measurable progress: the slider is
                // hidden, the text is formatted with 0 and confirm is enabled at once.
                if (task.progressRequirement != 0)
                {
                    this._taskProgress.maxValue = task.progressRequirement;
                    if (actorTask.progress != null)
                    {
                        int taskProgress = this._lastTaskProgress;
                        // Example: last 3, current 7, requirement 10 gives a slider from 3 to 7 of
                        // 10 over 0.5 seconds, the label counting 3/10 up to 7/10, and then
                        // _isPlay false.
                        int progress = this._currentTaskProgress - this._lastTaskProgress;
                        int maxValue = task.progressRequirement;
                        UpdateNextLabel(taskProgress, progress, maxValue, () => this._isPlay = false, 0.5f);
                    }
                    else
                    {
                        // Without actor progress the slider starts empty and there is nothing to
                        // animate, so confirm is allowed straight away.
                        this._taskProgress.value = 0;
                        this._sliderText.text = StringUtils.fmt(task.progressTemplate, 0);

                        this._isPlay = false;
                    }

                    this._taskProgress.gameObject.SetActive(true);
                }
                else
                {
                    this._isPlay = false;
                    this._sliderText.text = StringUtils.fmt(task.progressTemplate, 0);
                    this._taskProgress.gameObject.SetActive(false);
                }

                RefreshAward(task);
            }
            else
            {
                Log.Warn(" !!! actorTask not found !");
                this.RefreshTaskProgressView();
            }
        }
        else
        {
            // 任务进度表现结束
            this._vos = null;
            this.Close();
        }
    }

    private void RefreshAward(Task task)
    {
        Reward reward = task.rewards[0];
        AwardVO vo = AwardVO.Initialize(reward);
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
        if (!this._isPlay)
        {
            // Confirm gets here only after the label tween has completed or when none was started,
            // so killing it just drops the handle before the next entry.
            DOTween.Kill(this._tween);
            this.RefreshTaskProgressView();
        }
    }

    public override void OnExit()
    {
        base.OnExit();

        UIUtils.SetLucidSprite(this._awardImage);
        GameUtil.CleanHeroHeadWeaponSprites(this.gameObject);
    }

    public override void OnExitComplete()
    {
        base.OnExitComplete();

        this._vos = null;
        if (this._closedCallback != null)
        {
            this._closedCallback();
        }
        this._closedCallback = null;
    }
    /// <summary>
    /// Sets the slider range and start value, then runs two tweens of the same length: one moves
    /// the slider, the other steps an int from currentAmount to currentAmount + addAmount, writing
    /// "value/total" into the label on each step. The callback runs when the label tween completes,
    /// and that tween is kept in _tween so confirm can kill it.
    /// </summary>
    private void UpdateNextLabel(int currentAmount, int addAmount, int totalAmount, Action callback, float animationTime)
    {
        this._taskProgress.maxValue = totalAmount;
        this._taskProgress.value = currentAmount;

        this._taskProgress.DOValue(currentAmount + addAmount, animationTime);

        // The getter returns the captured local that the setter updates, so the tween always reads
        // back its own latest integer value.
        this._tween = DOTween.To(() =>
        {
            return currentAmount;
        }, x =>
        {
            currentAmount = x;
            this._sliderText.text = string.Format("{0}/{1}", currentAmount, totalAmount);
        }, currentAmount + addAmount, animationTime).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }
}
