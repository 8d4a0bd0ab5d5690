namespace com.bribevex.Common
{
    public enum TankSubType
    {
        Invalid = -1, 

        /// <summary> 重型坦克. </summary>
        HeavyTank = 0, 

        /// <summary> 中型坦克. </summary>
        MediumTank = 1, 

        /// <summary> 轻型坦克. </summary>
        LightTank = 2, 

        /// <summary> 坦克歼灭车. </summary>
        TankDestroyer = 3, 

        /// <summary> 自行火炮. </summary>
        SelfPropelledGun = 4, 

        /// <summary>
        /// Equals the number of real subtypes, 0 to 4. Invalid = -1 is not counted.
        /// </summary>
        Count = 5,
    }
}
