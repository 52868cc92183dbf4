/*
 * Plays a queue of dialogue lines over an optional scene, taking one line off the front of the
 * SiteDialoguesVO's list on each click anywhere on the panel. Each line sets the speaker name, the
 * portrait and the text, and the text is typed out over one second. _playing blocks further clicks
 * until that tween completes. When the list is empty, the next ShowDialogue raises the
 * CombatDialogueEnd guide event and closes the view; the close button reaches the same end by
 * emptying the list first. OnEnter sets up backgrounds and scene layers from the data's type, and
 * OnExit blanks the sprites it used.
 */
using DG.Tweening;
using superFunction;
using UnityEngine;
using UnityEngine.UI;

public class DialogueView : BaseView {

    public const string UI_RES_NAME = "DialoguePanel";

    private UIText _nameText;
    private UIText _dialogueText;
    private UIText _closeBtnText;

    //角色图片
    private Image _roleImage;

    private Image _contentBackground;
    private Image _nameBackground;
    private Image _mask;

    private Image _background;

    private string _portrait;
    private string _sceneName;

    private bool _playing;

    private Button _closeBtn;

    private GameObject _scenes;

    private SiteDialoguesVO _vo;

    public DialogueView() { }

    public override void Init() {
        base.Init();
        _roleImage = uiComponents.images[0];
        _contentBackground = uiComponents.images[1];
        _nameBackground = uiComponents.images[2];
        _mask = uiComponents.images[3];
        _background = uiComponents.images[4];

        _nameText = uiComponents.texts[0] as UIText;
        _dialogueText = uiComponents.texts[1] as UIText;
        _closeBtnText = uiComponents.texts[2] as UIText;

        _closeBtnText.text = Game.LOC_TEXT("BTN_05");

        _closeBtn = uiComponents.buttons[0];
        _scenes = uiComponents.objs[0];
    }

    public override void OnEnter() {
        base.OnEnter();
        SetBackground();
        Fade(1, 0.5f, () => { });

        // The list inside this object is consumed by ShowDialogue, so the same data object holds
        // no lines once the view has played through it.
        _vo = data as SiteDialoguesVO;

        _portrait = string.Empty;

        UpdateBackground();
        UpdateScenes();

        _roleImage.gameObject.SetActive(false);
        // Cleared here so that the first ShowDialogue call below is not blocked by a line still
        // typing from a previous visit.
        _playing = false;

        SuperFunction.Instance.DispatchEvent(Guide.EventGo, "CombatDialogueStart", 0);

        PlayBGM();
        ShowDialogue();
    }

    private void PlayBGM() {
        if (GameData.GuideEnable) {
            Game.SoundManager.PlayBGM("bgm_main", true);
        }
    }

    private void SetBackground() {
        UIUtils.SetOnceSprite(_background, "bg_09");
    }

    private void UpdateBackground() {
        // Type 1 shows both the mask and the background, type 4 only the background, and any other
        // type neither.
        _mask.gameObject.SetActive(_vo.type == 1);
        _background.gameObject.SetActive(_vo.type == 1 || _vo.type == 4);
    }

    private void ShowDialogue(GameObject go = null) {
        if (_playing) {
            return;
        }
        _playing = true;
        // This check is reached only after the previous line has finished typing, so the end event
        // and the close come from the click after the last line, or at once on entry when there
        // are no lines.
        if (_vo.dialogueVos == null || _vo.dialogueVos.Count <= 0) {
            SuperFunction.Instance.DispatchEvent(Guide.EventGo, "CombatDialogueEnd", 0);
            Game.ViewManager.CloseView<DialogueView>();
            return;
        }

        DialogueVO dialogVo = _vo.dialogueVos[0];
        _vo.dialogueVos.RemoveAt(0);
        UpdateRoleNameText(dialogVo.name);
        UpdateRoleImage(dialogVo.portrait);
        UpdateDialogueText(dialogVo.dialogue);
    }

    private void UpdateRoleNameText(string roleName) {
        if (string.IsNullOrEmpty(roleName)) {
            _nameBackground.gameObject.SetActive(false);
            return;
        }
        _nameText.text = roleName;
        _nameBackground.gameObject.SetActive(true);
    }

    private void UpdateRoleImage(string portrait) {
        if (string.IsNullOrEmpty(portrait)) {
            _roleImage.gameObject.SetActive(false);
            _portrait = string.Empty;
            return;
        }
        // A portrait equal to the last line's is not reloaded. An empty portrait clears the cache,
        // so the next non-empty portrait loads even if it matches the earlier one.
        if (_portrait == portrait) {
            return;
        }
        _portrait = portrait;
        // The image is switched on only after the sprite has loaded and been given its native
        // size.
        UIUtils.SetOnceSprite(_roleImage, portrait, () => {
            _roleImage.SetNativeSize();
            _roleImage.gameObject.SetActive(true);
        });
    }

    private void UpdateDialogueText(string dialogue) {
        _dialogueText.text = string.Empty;
        _dialogueText.DOText(dialogue, 1).OnComplete(() => {
            _playing = false;
        });
    }

    private void UpdateScenes() {
        // Scene layers are used only for type 1.
        if (_vo.type != 1) {
            return;
        }
        // The scene is only reloaded when its name changes. _sceneName is reset in OnExit, which
        // blanks the layers, so the next entry loads them again.
        if (_sceneName == _vo.scene) {
            return;
        }
        _sceneName = _vo.scene;
        _scenes.gameObject.SetActive(true);
        // GetComponentsInChildren also returns an Image on _scenes itself, if there is one. Layers
        // 0 to 3 go to images 4 down to 1, so at least five images and four layers are needed, and
        // images[0] is not touched.
        Image[] images = _scenes.GetComponentsInChildren<Image>();

        // The layers are set in a callback from GetAsset, and each image is then given its native
        // size and unit scale.
        Game.AssetManager.GetAsset(_sceneName, (CombatSceneConfig config) => {
            Sprite[] sprites = config.layers;
            UpdateOneScene(images[4], sprites[0]);
            UpdateOneScene(images[3], sprites[1]);
            UpdateOneScene(images[2], sprites[2]);
            UpdateOneScene(images[1], sprites[3]);
        });
    }

    private void UpdateOneScene(Image image, Sprite sprite) {
        image.sprite = sprite;
        image.SetNativeSize();
        image.transform.localScale = new Vector3(1, 1, 1);
    }

    private void Close(GameObject go) {
        _vo.dialogueVos.Clear();
        // Completes a line still typing, which clears _playing.
        _dialogueText.DOKill(true);
        // With the list empty and _playing cleared, this call ends the dialogue just as a normal
        // click after the last line would.
        ShowDialogue();
    }

    public override void OnExit() {
        base.OnExit();
        _mask.gameObject.SetActive(false);
        _nameBackground.gameObject.SetActive(false);

        UIUtils.SetLucidSprite(_roleImage);
        UIUtils.SetLucidSprite(_background);

        Image[] images = _scenes.GetComponentsInChildren<Image>();
        foreach (Image image in images) {
            UIUtils.SetLucidSprite(image);
        }
        _sceneName = null;
    }

    public override void AddListener() {
        base.AddListener();
        // A click anywhere on the panel advances to the next line.
        UIEventTrigger.Get(gameObject).onClick = ShowDialogue;
        UIEventTrigger.Get(_closeBtn).onClick = Close;
    }

    public override void RemoveListener() {
        base.RemoveListener();
        UIEventTrigger.Get(gameObject).onClick = null;
        UIEventTrigger.Get(_closeBtn).onClick = null;
    }
}
