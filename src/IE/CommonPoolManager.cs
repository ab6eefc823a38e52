/*
 * Builds pool data for common objects from CommonPoolCfg entries and pops instances from the
 * PoolManager base class by instance ID. The prefab path given to the base class is the config's
 * Prefab string unchanged.
 */
using SUIFW;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace IE
{
    public class CommonPoolManager : PoolManager<CommonPoolInstance, CommonPoolData>
    {
        /// <summary>
        /// An existing data object may be passed in for reuse. If the config ID is not found,
        /// prefab is left untouched, so a reused object keeps its old prefab.
        /// </summary>
        public CommonPoolData GetCommonPoolData(int commonPoolID,CommonPoolData data = null)
        {
            if (data == null)
            {
                data = new CommonPoolData();
            }
           
            data.cfgID = commonPoolID;
            data.name = commonPoolID.ToString();
            data.createNewParent = false;
            CommonPoolCfg dataNode = CommonPoolCfgMgr.Instance.GetDataByID(commonPoolID);
            if (dataNode != null)
            {
                data.prefab = dataNode.Prefab;
            }
            return data;
        }
        
        CommonPoolData quickCreateCommonPoolData = new CommonPoolData();
        public uint QuickCreateGameObject(int cfgID)
        {
            return CreateGameObject(GetCommonPoolData(cfgID));
        }
        /// <summary>
        /// count and totalCount are passed straight to the base WarnUP, whose boolean result is
        /// returned.
        /// </summary>
        public bool QuickWarmUpGameObject(int cfgID,int count,int totalCount)
        {
            return WarnUP(GetCommonPoolData(cfgID),count,totalCount);
        }
        public uint CreateGameObject(CommonPoolData data)
        {
            // Pop returns an instance ID rather than the object. Look the object up by that ID.
            uint instanceID = Pop(data);
            return instanceID;
        }

        public override string GetPrefabPath(CommonPoolData data)
        {
            return data.prefab;
        }
    }
}
