using System.Collections.Generic;

/// <summary>
/// The dialogue of a site for one type (1 before the battle, 2 battle start, 3 victory, 4 after
/// victory) and the scene it plays in.
/// </summary>
public class SiteDialoguesVO
{
    public int siteId { get; set; }
    public int type { get; set; }
    public string scene { get; set; }
    public List<DialogueVO> dialogueVos { get; set; }

    public SiteDialoguesVO()
    {
    }

    /// <summary>
    /// Null when the site has no dialogue of that type.
    /// </summary>
    public static SiteDialoguesVO Initialize(int siteId, int type)
    {
        List<SiteDialogue> lines = DataHelper.GetSiteDialogues(siteId, type);
        if (lines.Count == 0)
        {
            return null;
        }
        SiteDialoguesVO vo = new SiteDialoguesVO();
        vo.siteId = siteId;
        vo.type = type;
        vo.scene = lines[0].scene;
        vo.dialogueVos = lines.ConvertAll(DialogueVO.Initialize);
        return vo;
    }
}
