/*
 * Static lookup tables that KeyBindingControl.SetKeyBinding uses to show some keys as short text
 * or a sprite instead of their enum name. All four listed keys map to text. The sprite table is
 * empty, so no key takes the image path.
 */
using System.Collections.Generic;
using DG.Tweening;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class ReplaceableImageAndTextForBoundKeys : MonoBehaviour
{
    public static readonly List<KeyCode> ReplaceableKeyCodesList = new List<KeyCode>()
          {
              KeyCode.Escape,
              KeyCode.LeftArrow,
              KeyCode.RightArrow,
              KeyCode.None
          };

    public static readonly Dictionary<KeyCode, ReplaceType> ReplaceTypeDic = new Dictionary<KeyCode, ReplaceType>()
          {
              {KeyCode.Escape,ReplaceType.Text},
              {KeyCode.LeftArrow,ReplaceType.Text},
              {KeyCode.RightArrow,ReplaceType.Text},
              {KeyCode.None,ReplaceType.Text},
          };
    
    public static readonly Dictionary<KeyCode, string> ReplaceTextDic = new Dictionary<KeyCode, string>()
    {
        {KeyCode.Escape,"Esc"},
        {KeyCode.LeftArrow,"←"},
        {KeyCode.RightArrow,"→"},
        {KeyCode.None,""},
    };

    public static readonly Dictionary<KeyCode, string> ReplaceSpriteDic = new Dictionary<KeyCode, string>()
  {
  };

    public enum ReplaceType
    {
        Text,
        Image
    }
}
