/*
 * Declares native iOS functions bound with DllImport to __Internal, so they link into the app
 * binary and resolve by method name. The class holds no state. Each call goes straight to native
 * code, and nothing here checks for the editor as the Android agent does.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using com.bribevex.nativecode;

namespace com.bribevex.nativecode.ios
{
public class NativeCodeGlobalInterfaceIOS
{
    [DllImport("__Internal")]
    public static extern string GetIDFV();   //获取机身号：uuid

    [DllImport("__Internal")]
    public static extern string GetVersion();//获取版本号：string
    
    [DllImport("__Internal")]
    public static extern void ToUpdate(string path);
    
    [DllImport("__Internal")]
    public static extern void Exit();
    
    [DllImport("__Internal")]
    public static extern bool IsNotchInScreen();
    
    [DllImport("__Internal")]
    public static extern void Init();
    
    [DllImport("__Internal")]
    public static extern void Login(string fVlaue);
    
    [DllImport("__Internal")]
    public static extern void Logout();
    
    /// <summary>
    /// Passes nine values in this order, with amount as a float.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void OnIAP(string orderId, string servernum, string serverName, string playerName, string playerID, string productName, float amount, string extra, string productID);
    
    [DllImport("__Internal")]
    public static extern void SetRoleData(string rolename, string roleId, string servernum, string level);

}
}
