/*
 * Holds device information for a singleton that persists across scenes. Awake fills it from
 * Unity's SystemInfo and from native calls. It also offers IP address lookups and app exit and
 * restart through the native interface. Udid is derived entirely from the MAC address.
 */
using UnityEngine;
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using com.bribevex.Common;
using com.bribevex.nativecode;
using com.bribevex.nativecode.android;
using UnityEngine.Networking;

namespace com.bribevex.SDK
{
    public class PlatformDevice : UnitySingletonPersistent<PlatformDevice>
    {
        public enum ADDRESSFAM
        {
            IPv4,
            IPv6
        }

        public enum PlatformDeviceName
        {
            Android,
            iOS,
            Windows,
            OSX
        }

        public string DeviceModel;
        public string DeviceName;

        /// <summary>
        /// No method shown here ever assigns this field.
        /// </summary>
        public string LangIsoCode = "CN";

        /// <summary>
        /// MAC地址
        /// </summary>
        public string MacAddress = "";
        public string OperatingSystem;
        public string Platform;

        /// <summary>
        /// UDID，对设备唯一标示的字符串
        /// </summary>
        public string Udid = "";

        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// The MAC address is read before Udid is computed, because the id is the MD5 of that
        /// address. An empty or constant address gives every device the same Udid.
        /// </summary>
        private void Init()
        {
            DeviceModel = SystemInfo.deviceModel;
            DeviceName = SystemInfo.deviceName;
            MacAddress = GetMacAddress();
            OperatingSystem = SystemInfo.operatingSystem;
            Platform = GetPlatformName();
            Udid = StringUtils.GetMD5(MacAddress);
        }

        /// <summary>
        /// Returns null for any other runtime, including the Unity editor players.
        /// </summary>
        public string GetPlatformName()
        {
            if (Application.platform == RuntimePlatform.Android)
                return PlatformDeviceName.Android.ToString();
            if (Application.platform == RuntimePlatform.WindowsPlayer)
                return PlatformDeviceName.Windows.ToString();
            if (Application.platform == RuntimePlatform.OSXPlayer)
                return PlatformDeviceName.OSX.ToString();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return PlatformDeviceName.iOS.ToString();
            if (Application.platform == RuntimePlatform.WebGLPlayer)
                return "WebGL";
            return null;
        }

        public string GetMacAddress()
        {
            return NativeCodeGlobalInterface.GetMacAddress();
        }

        /// <summary>
        /// The first octet is taken from the lowest byte. For example, 0x0100A8C0 gives
        /// 192.168.0.1. Returns null for 0, or when the native call throws; the exception is
        /// logged.
        /// </summary>
        public string GetWifiIP()
        {
            try
            {
                uint ip = NativeCodeGlobalInterfaceAndroid.GetWifiIP();
                if (ip == 0)
                    return null;
                uint one = (ip & 0xff);
                uint two = ((ip >> 8) & 0xff);
                uint three = ((ip >> 16) & 0xff);
                uint four = ((ip >> 24) & 0xff);
                return one + "." + two + "." + three + "." + four;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex);
            }
            return null;
        }

        /// <summary>
        /// Every unicast address of every interface is scanned, and each match overwrites the
        /// previous one, so the last matching address wins. Returns "" when nothing matches, and
        /// null when IPv6 is asked for on a system without IPv6.
        /// </summary>
        public string GetIp(ADDRESSFAM Addfam = ADDRESSFAM.IPv4)
        {
            //Return null if ADDRESSFAM is Ipv6 but Os does not support it
            if(Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6)
            {
                return null;
            }

            string output = "";
            
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties adapterProperties = item.GetIPProperties();
            
                foreach ( UnicastIPAddressInformation ip in adapterProperties.UnicastAddresses)
                {
                    if (Addfam == ADDRESSFAM.IPv4)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            output = ip.Address.ToString();
                        }
                    }
                    else if (Addfam == ADDRESSFAM.IPv6 && ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        output = ip.Address.ToString();
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// The log line is written before the native exit call, so it is emitted before the app is
        /// shut down.
        /// </summary>
        public void QuitApp()
        {
            LogManager.Log("QuitApp");
            NativeCodeGlobalInterface.Exit();
        }

        public void RestartApp()
        {
            LogManager.Log("RestartApp");
            NativeCodeGlobalInterface.RestartApp();
        }
    }
}
