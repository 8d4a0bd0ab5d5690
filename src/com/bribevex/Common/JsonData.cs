/*
 * Base for JSON-backed data: the protected constructor allows only subclasses to be created, and
 * PostImportData is an empty hook for them to override.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class JsonData : IJsonData
    {
        protected JsonData()
        {
        }

        public virtual void PostImportData()
        {

        }
    }
}
