/*
 * Keeps objects in an active list and an inactive list. Pop takes the first inactive object and
 * moves it to the active list, RecycleObj moves an active object back, and AddActiveObj registers
 * a new one. The getters return the live lists, not copies.
 */
using System.Collections.Generic;

/// <summary>
/// 通用内存管理池
/// </summary>
public class ILSimplePoolMgr<T>
{
    protected List<T> listActive = new List<T>();
    protected List<T> listUnactive = new List<T>();

    //从未激活列表移除并返回
    public T Pop()
    {
        T pInfo = default(T);

        // With no inactive object Pop returns default(T), null for reference types, so callers
        // must create one.
        if (listUnactive.Count > 0)
        {
            pInfo = listUnactive[0];
            listUnactive.RemoveAt(0);
            AddActiveObj(pInfo);
        }

        return pInfo;
    }

    public List<T> GetActiveInfos()//获取正在活跃的对象列表
    {
        return listActive;
    }

    public List<T> GetUnactiveInfos()//获取未活跃的对象列表
    {
        return listUnactive;
    }

    public T GetLifeInfo(int nIndex)//获取index的活跃对象
    {
        return listActive[nIndex];
    }

    public int GetLifeCount()//活跃对象数量
    {
        return listActive.Count;
    }

    public int Count()//未活跃对象数量
    {
        return listUnactive.Count;
    }

    public void AddActiveObj(T pTarget)
    {
        listActive.Add(pTarget);
    }

    public void RecycleObj(T pTarget)
    {
        if (listActive.Remove(pTarget))
        {
            listUnactive.Add(pTarget);
        }
    }

    //重新设定池子
    public void Clear()
    {
        if (listActive != null)
            listActive.Clear();

        if (listUnactive != null)
            listUnactive.Clear();
    }
}
