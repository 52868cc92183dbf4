/// <summary>
/// Chapter.chapterType values used by name (see GameConstant.CHAPTER_TYPE_*).
/// </summary>
public static class ChapterType
{
    public const int NormalStory = GameConstant.CHAPTER_TYPE_BATTLE_EASY;
    public const int Adventure = GameConstant.CHAPTER_TYPE_BATTLE_EASY2;
    public const int Hero = GameConstant.CHAPTER_TYPE_HERO;
    public const int HeroTest = GameConstant.CHAPTER_TYPE_HERO_TEST;
}
