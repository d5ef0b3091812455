using System;

namespace Sysato.Module.WeixinMP.Domain
{
    /// <summary>
    /// A WeChat official account and the credentials it is reached with.
    /// </summary>
    public class WxmpAccount : WeixinMPAggregateRoot
    {
        public string? Name { get; set; }
        public string? AppId { get; set; }
        public string? Secret { get; set; }
        public string? Token { get; set; }
        public string? AccessToken { get; set; }
        public DateTime? AccessTokenExpireAt { get; set; }
        public bool IsEnabled { get; set; }
    }
}
