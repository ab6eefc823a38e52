/// <summary>
/// Plain settings for one falling object; FallObjectItem.Init copies trigger type, count, drag and
/// icon from it.
/// </summary>
public class FallObjectInfo
{
    public string name;
    public int weight;
    public TriggerType triggerType;
    public int addCount;
    public float drag;
    public string iconPath;
}
