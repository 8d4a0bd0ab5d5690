/*
 * Plain data holder for one cash withdrawal record: its date, amount, identifier and review flag.
 */
namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 提现记录
    /// </summary>
    public class CashRecord
    {
        public string cashDate;
        public int cashNum;
        public string cashID;
        public bool isShenHe;//是否审核完成
    }
}
