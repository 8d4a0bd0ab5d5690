using System;

namespace com.bribevex.Common
{
    public interface IObject
    {
        /// <summary> Gets the GUID of this object. </summary>
        ulong Guid { get; }

        /// <summary> Gets or sets a value indicating whether this object is need destroy. </summary>
        bool IsNeedDestroy { get; set; }

        /// <summary>
        /// Tick and FixedTick both take elapsed time in seconds, as the parameter name states.
        /// </summary>
        void Tick(float deltaTimeInSecond);

        void FixedTick(float deltaTimeInSecond);

        void Destroy();

        string ToString();
    }
}
