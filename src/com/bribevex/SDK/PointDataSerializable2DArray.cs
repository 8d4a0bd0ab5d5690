/*
 * A concrete serializable 2D array of PointData; ToLimitedPrecisionDecimal replaces each entry
 * across the flat index range with its reduced-precision copy and returns the same instance so
 * calls can chain.
 */
using System;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [Serializable]
    public class PointDataSerializable2DArray : Serializable2DArray<PointData>
    {
        public PointDataSerializable2DArray ToLimitedPrecisionDecimal()
        {
            for (var i = 0; i < SingleDCount; i++)
            {
                SetSingleD(i, GetSingleD(i).ToLimitedPrecisionDecimal());
            }

            return this;
        }
    }
}
