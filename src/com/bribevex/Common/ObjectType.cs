/*
 * Object categories numbered 0 to 9; Matter, at 0, is also the default.
 */
namespace com.bribevex.Common
{
    public enum ObjectType
    {
        Matter = 0,

        Actor = 1,

        MovieBehaviour = 2,

        TankObject = 3,

        TaskQueue = 4,

        JiaoFeiStage = 5, 

        YouTianBox = 6, 

        Observer = 7, 

        CountDown = 8,

        GroupId = 9,
    }
}
