/// <summary>
/// Manager component adding only an isInit flag to inherited manager behavior.
/// </summary>
public class InventoryManager : ManagerBase
{
    public bool isInit;
}
