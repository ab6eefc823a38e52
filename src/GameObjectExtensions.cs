/*
 * GameObject helpers: layer assignment down the whole transform hierarchy, get-or-add component
 * lookups, and a SetActive that ignores null and skips the call when the state already matches.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SetLayerRecursively(this GameObject aGameObject, int layer)
    {
        aGameObject.layer = (int) layer;
        foreach (Transform tf in aGameObject.transform)
            tf.gameObject.SetLayerRecursively(layer);
    }

    public static void SetLayerRecursively(this GameObject aGameObject, string layername)
    {
        // The name is resolved once and the int overload handles the children, so the lookup is
        // not repeated per child.
        int layer = LayerMask.NameToLayer(layername);
        aGameObject.layer = (int)layer;
        foreach (Transform tf in aGameObject.transform)
            tf.gameObject.SetLayerRecursively(layer);
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T res = go.GetComponent<T>();
        // Unity objects overload the bool conversion, so a destroyed component also counts as
        // missing and a new one is added.
        if (!res)
        {
            res = go.AddComponent<T>();
        }
        return res;
    } 
    
    public static void ActiveSelf(this GameObject go,bool active) {
        if (go == null) return;
        if(go.activeSelf!=active) go.SetActive(active);
    }


    public static Component GetOrAddComponent(this GameObject go, System.Type type)
    {
        Component res = go.GetComponent(type);
        if (!res)
        {
            res = go.AddComponent(type);
        }
        return res;
    }

    public static void SetPosition(float x, float y, float z)
    {
    }

    public static void SetLocalPosition(float x, float y, float z)
    {

    }
}
