/*
 * Reuses GameObjects cloned from one prefab: the constructor makes initialSize inactive copies,
 * Get hands one out active, and ReturnToPool deactivates it and queues it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    private readonly GameObject prefab;
    private readonly Queue<GameObject> objects = new Queue<GameObject>();

    public ObjectPool(GameObject prefab, int initialSize = 10)
    {
        this.prefab = prefab;

        // 预先创建对象并添加到池中  
        for (int i = 0; i < initialSize; i++)
        {
            GameObject obj = GameObject.Instantiate(prefab);
            obj.SetActive(false);
            objects.Enqueue(obj);
        }
    }

    // 从池中获取对象  
    public GameObject Get()
    {
        if (objects.Count > 0)
        {
            GameObject obj = objects.Dequeue();
            obj.SetActive(true);
            return obj;
        }
        else
        {
            // An empty queue never blocks; it clones a new object, which joins the queue only once
            // returned.
            GameObject obj = GameObject.Instantiate(prefab);
            obj.SetActive(true);
            return obj;
        }
    }

    // 返回对象到池中  
    public void ReturnToPool(GameObject obj)
    {
        obj.SetActive(false);
        objects.Enqueue(obj);
    }
}
