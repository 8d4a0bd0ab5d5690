/*
 * Adds no fields of its own and carries only what JsonData declares.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class BattleRecordToolConstantsConfig : JsonData
    {
    }
}
