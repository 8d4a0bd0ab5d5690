/*
 * Closed generic dictionary from int to SystemSetting.AccountServerData, made serialisable.
 */
using System;

namespace com.bribevex.Common
{
    [Serializable]
    public class AccountServerDataSerializableDictionary : SerializableDictionary<int, SystemSetting.AccountServerData>
    {
    }
}
