/*
 * Keeps one shared instance that reads the device's unique identifier once, when constructed, and
 * exposes it read-only.
 */
using UnityEngine;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceInfo
    {
        private static DeviceInfo s_Instance;

        /// <summary>
        /// The ??= builds the instance on the first read only, and later reads return that same
        /// object.
        /// </summary>
        public static DeviceInfo Instance => s_Instance ??= new DeviceInfo();

        //设备唯一标识
        public readonly string UDID;

        private DeviceInfo()
        {
            UDID = SystemInfo.deviceUniqueIdentifier;
        }
    }
}
