/*
 * Names the UI forms' transparency levels, show modes and form kinds, each numbered from 0.
 */
namespace SUIFW
{
    public enum UIFormsLucencyType
    {
        Lucency = 0,
        Translucence = 1,
        Penetrate = 2,
    }

    public enum UIFormsShowMode
    {
        Normal = 0,
        ReverseChange = 1,
        HideOther = 2,
    }

    public enum UIFormsType
    {
        Normal = 0,
        FirstPanel = 1,
        PopUp = 2,
    }
}
