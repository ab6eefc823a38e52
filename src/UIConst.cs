/// <summary>
/// Form names; each value is its own name.
/// </summary>
public static class UIConst
{
    /// <summary>
    /// These are compile-time constants, so they can serve as switch case labels; changing a value
    /// changes every place that compares against it.
    /// </summary>
    public const string ChapterEndPanel = "ChapterEndPanel";
    public const string JumpFinalPanel = "JumpFinalPanel";
    public const string LoadingPanel = "LoadingPanel";
    public const string LoginPanel = "LoginPanel";
    public const string PhoneViewPanel = "PhoneViewPanel";
    public const string PhotoAlbumPanel = "PhotoAlbumPanel";
    public const string SettingPanel = "SettingPanel";
    public const string StoryLineDetailPanel = "StoryLineDetailPanel";
    public const string StoryLinePanel = "StoryLinePanel";
}
