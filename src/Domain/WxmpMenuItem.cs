namespace Sysato.Module.WeixinMP.Domain
{
    /// <summary>
    /// One button of an account's custom menu; ParentId 0 marks a top-level button.
    /// </summary>
    public class WxmpMenuItem : WeixinMPAggregateRoot
    {
        public long ParentId { get; set; }
        public long WxmpAccountId { get; set; }
        /// <summary>
        /// A WxmpMenuItemType value.
        /// </summary>
        public int Type { get; set; }
        public bool IsEnabled { get; set; }
        public string? Key { get; set; }
        public string? Url { get; set; }
        public string? AppId { get; set; }
        public string? Path { get; set; }
        public string? Text { get; set; }
        public int SortIndex { get; set; }
    }
}
