/*
 * Three hit directions numbered 0 to 2, with Count 3 and Invalid -1.
 */
namespace com.bribevex.Common
{
    public enum TankHitDirection
    {
        Invalid = -1, 

        Forward = 0, 

        Side = 1, 

        Backward = 2, 

        Count = 3,
    }
}
