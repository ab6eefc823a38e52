/*
 * Binds the generic pool controller to a data type that adds no fields.
 */
using UnityEngine;

public class CommonPoolData : PoolInstanceData
{

}
public class CommonPoolInstance : PoolInstanceCtrl<CommonPoolData>
{

}
