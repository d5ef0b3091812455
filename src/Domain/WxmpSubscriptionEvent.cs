namespace Sysato.Module.WeixinMP.Domain
{
    /// <summary>
    /// The reply an account gives to a follow, a scan or a message.
    /// </summary>
    public class WxmpSubscriptionEvent : WeixinMPAggregateRoot
    {
        public long AccountId { get; set; }
        public string Parameter { get; set; } = string.Empty;
        /// <summary>
        /// A WeixinMPSubscriptionEventType value.
        /// </summary>
        public int Type { get; set; }
        public string ReplyContent { get; set; } = string.Empty;
        public bool IsEnabled { get; set; }
    }
}
