/*
 * This maps a stored WxmpMenuItem.Type number, 1 to 3, to a WeChat button kind and its wire type
 * string. It also turns a stored item into the button object sent to WeChat.
 */
using Moonlit;
using Moonlit.WeixinMP.Menu;
using Sysato.Module.WeixinMP.Domain;

namespace Sysato.Module.WeixinMP.Enumerations
{
    public class WxmpMenuItemType : Enumeration
    {
        public static readonly WxmpMenuItemType Click = new WxmpMenuItemType(1, "点击", "click");
        public static readonly WxmpMenuItemType View = new WxmpMenuItemType(2, "链接", "view");
        public static readonly WxmpMenuItemType MiniProgram = new WxmpMenuItemType(3, "小程序", "miniprogram");

        private readonly string _weixinType;

        private WxmpMenuItemType(int value, string displayName, string weixinType) : base(value, displayName)
        {
            _weixinType = weixinType;
        }

        /// <summary>
        /// Builds the WeChat button for a stored item, with just the fields its type takes.
        /// </summary>
        public WeixinMenuItem CreateMenuItem(WxmpMenuItem item)
        {
            // Type gets the wire string (click, view or miniprogram), not the number.
            var menuItem = new WeixinMenuItem(item.Text) { Type = _weixinType };
            // A Click button carries only its key. A stored Url, AppId or Path is dropped, so an
            // item saved with a url still gives just type, name and key.
            if (this == Click)
            {
                menuItem.Key = item.Key;
                return menuItem;
            }
            // View and MiniProgram both take the url, and only MiniProgram adds AppId and Path,
            // sent as appid and pagepath.
            menuItem.Url = item.Url;
            if (this == MiniProgram)
            {
                menuItem.AppId = item.AppId;
                menuItem.PagePath = item.Path;
            }
            return menuItem;
        }
    }
}
