/*
 * Wraps the BaseUIForms instantiated from one prefab and forwards display, hide and redisplay
 * calls to every form in its list. Init clones the prefab and rejects it if there is no
 * uiDisplayCanvas or no BaseUIForms on the clone's root. Otherwise it names and initialises the
 * form, parents it under the canvas node for its UI type, and leaves it inactive. CurrentUIType
 * and GetForms read the first form, so they need a successful Init.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using SUIFW;

public class UIFormGroup
{
    public GameObject prefab;

    public List<BaseUIForms> uifoms;

    public UIType CurrentUIType { get => uifoms[0].CurrentUIType; }

    public UIDisplayCanvas uiDisplayCanvas;

    public void Redisplay()
    {
        foreach (var item in uifoms)
        {
            item.Redisplay();
        }
    }

    public void Hiding()
    {
        foreach (var item in uifoms)
        {
            item.Hiding();
        }
    }
    public void Display(params object[] list)
    {
        foreach (var item in uifoms)
        {
            item.Display(list);
        }
    }

    public BaseUIForms GetForms()
    {
        return uifoms[0];
    }

    public bool Init(string strUIFormsName, params object[] list)
    {
        // Init replaces the list, so a second call drops the forms gathered by the first.
        uifoms =new List<BaseUIForms>();
  
        GameObject instanceUIForms = GameObject.Instantiate(prefab);
        instanceUIForms.transform.localPosition = new Vector3(0, 0, 1000);
        if (uiDisplayCanvas == null)
        {
            GameObject.Destroy(instanceUIForms);
            return false;
        }
      
        BaseUIForms baseUIForm = instanceUIForms.GetComponent<BaseUIForms>();
        if (baseUIForm == null)
        {
            Debug.LogError("ui panel prefab上，没有挂继承自BaseUIForm的ui脚本");
            Log.Write(this.GetType()?.ToString() + string.Format("/LoadUIForms()/ baseUIForm==null！,请先确认克隆对象上是否加载了BaseUIForms的子类。参数 strUIFormsName='{0}' ", strUIFormsName), Log.Level.High);
            GameObject.Destroy(instanceUIForms);
            return false;
        }
      
      
        uifoms.Add(baseUIForm);
        baseUIForm.formName = strUIFormsName;
        baseUIForm.Init(list);


        // The form's Init runs before this switch reads its type; a type not listed here leaves
        // the clone at the scene root.
        switch (baseUIForm.CurrentUIType.UIForms_Type)
        {
            case UIFormsType.Normal:
                instanceUIForms.transform.SetParent(uiDisplayCanvas.NormalNode, false);
                break;
            case UIFormsType.FirstPanel:
                instanceUIForms.transform.SetParent(uiDisplayCanvas.FixedNode, false);
                break;
            case UIFormsType.PopUp:
                instanceUIForms.transform.SetParent(uiDisplayCanvas.PopupNode, false);
                break;

            default:
                break;
        }
        // The clone is returned inactive and stays hidden until something activates it.
        instanceUIForms.SetActive(false);

        return true;
    }

}
