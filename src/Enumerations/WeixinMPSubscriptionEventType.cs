/*
 * These are the three subscription event kinds: Subscribe, Scan and Text, numbered 1 to 3.
 * WxmpSubscriptionEvent.Type stores one of these numbers, and the private constructor keeps the
 * set to these fields.
 */
using Moonlit;

namespace Sysato.Module.WeixinMP.Enumerations
{
    public class WeixinMPSubscriptionEventType : Enumeration
    {
        public static readonly WeixinMPSubscriptionEventType Subscribe = new WeixinMPSubscriptionEventType(1, "关注公众号");
        public static readonly WeixinMPSubscriptionEventType Scan = new WeixinMPSubscriptionEventType(2, "扫描带参数二维码");
        public static readonly WeixinMPSubscriptionEventType Text = new WeixinMPSubscriptionEventType(3, "客户发送内容");

        private WeixinMPSubscriptionEventType(int value, string displayName) : base(value, displayName)
        {
        }
    }
}
