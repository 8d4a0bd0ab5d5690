using com.bribevex.Context;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary> 质量级别. <see cref="com.bribevex.Context.Game.Performance.QualityModel"/> </summary>
    /// <remarks>
    /// 目前只提供开关，具体开后会降低哪些质量，代码里去控制<see cref="com.bribevex.Context.Game.Performance.QualityModel"> 
    /// </remarks>
    public enum QualityLevel
    {
        /// <summary> 低画质. </summary>
        Low = 0,

        /// <summary> 高画质. </summary>
        High, 
    }
}
