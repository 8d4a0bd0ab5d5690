using UnityEngine;

namespace com.bribevex.Common
{
    public partial class WorldMapBuildingPosConfig
    {
        // 世界地图各建筑的位置
        public Vector2[] WorldMapBuildingPositions;
    }
}
