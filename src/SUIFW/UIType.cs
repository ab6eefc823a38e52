namespace SUIFW
{
    /// <summary>
    /// How a form is placed, stacked and seen through; each form sets it in its Awake.
    /// </summary>
    public class UIType
    {
        public UIFormsType UIForms_Type = UIFormsType.Normal;
        public UIFormsShowMode UIForms_ShowMode = UIFormsShowMode.Normal;
        public UIFormsLucencyType UIForms_LucencyType = UIFormsLucencyType.Lucency;
    }
}
