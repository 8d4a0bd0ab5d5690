using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 写入需要在粒子特效剔除时剔除的特效
    /// </summary>
    public class RuleOutHelper : MonoBehaviour
    {
    }
}
