/*
 * Defines a concrete JSON list closed over object, and the account settings record holding the
 * last channel, the last password and the SDK data.
 */
using System;

namespace com.bribevex.Common
{
    #region 子Json

    [Serializable]
    public class ObjectJsonList : JsonBaseClassList<object>
    {
        public ObjectJsonList()
        {
        }
    }

    #endregion

    #region 通用

    /// <summary>
    /// 该json文件里面存放着所有账户设置的数据，某夫账户登陆过的情况下的这些数据都可以在这里面读取出来
    /// </summary>
    public class AccountSetting : JsonData
    {
        public string LastChannel;
        public string LastPassword;
        public SDKData SDKData;
    }

    #endregion
}
