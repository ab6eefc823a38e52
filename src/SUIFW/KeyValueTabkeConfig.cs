/*
 * Serializable string key-value pairs, with a list wrapper, for configuration entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SUIFW
{
    [System.Serializable]
    internal class KeyValuesNode
    {
        public string Key;
        public string Value;
    }

    [System.Serializable]
    internal class KeyValuesInfo
    {
        public List<KeyValuesNode> ConfigInfo;
    }
}
