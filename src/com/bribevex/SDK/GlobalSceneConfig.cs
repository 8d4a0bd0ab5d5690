using System;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    //水，地形设置
    [Serializable]
    public class GlobalSceneConfig : JsonData { }
}
