/// <summary>
/// One dialogue line: speaker, portrait image and text.
/// </summary>
public class DialogueVO
{
    public string name { get; set; }
    public string portrait { get; set; }
    public string dialogue { get; set; }

    public DialogueVO()
    {
    }

    public static DialogueVO Initialize(SiteDialogue line)
    {
        DialogueVO vo = new DialogueVO();
        vo.name = line.name;
        vo.portrait = line.portrait;
        vo.dialogue = line.dialogue;
        return vo;
    }
}
