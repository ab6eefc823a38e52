/// <summary>
/// The yes/no popup under the form name "PopUpNewPanel"; PopUpPanel's code closes either name.
/// </summary>
public class PopUpNewPanel : PopUpPanel
{
}
