/// <summary>
/// Three members, valued 0, 1 and 2 by declaration order, so reordering them changes those values.
/// </summary>
public enum ButtonSoundType
{
    Click,
    Return,
    Confirm,
}
