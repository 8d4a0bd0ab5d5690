/*
 * A persistent Unity singleton whose Init method has an empty body.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;


namespace com.bribevex.Context.Game.ZhenYing
{
    public class ZiYuanKuangBuilder : UnitySingletonPersistent<ZiYuanKuangBuilder>
    {
        public void Init()
        {
            
        }
    }
}
