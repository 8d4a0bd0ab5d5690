/// <summary>
/// Flat record that JsonUtility fills from native SDK JSON. action selects the handler, result
/// chooses the success or failure path, and each action reads only its own fields.
/// </summary>
public class SDKData
{
    public string action;
    public bool result;
    public string userId;
    public string token;
    public string platform;
    public string orderId;
    public string productName;
    public string channelUserId;
    public string version;
    public string ip;
    public int gold;
    public string text;
    public string ChargeID;
    public string appid;
    public string openid;
    public string pfkey;
    public string pf;
    public string paykey;
    public string type;
    public string amt;
    public string billno;
    public string cpInfo;
    public string key;
    public string value;
    /// <summary>
    /// Starts as "0". DoRotate gives portrait only for "1" and landscape for any other value.
    /// </summary>
    public string rotate = "0";

    public SDKData()
    {
    }
}
