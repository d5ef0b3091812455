/*
 * Adds the module's console navigation: one top-level WeixinMP entry at /weixinmp with three
 * children, for accounts, subscription events and menu items.
 */
using Sysato.AspNetCore.WebConsole.DynamicMenu;
using System.Collections.Generic;

namespace Sysato.Module.WeixinMP.WebConsole.SysatoImpl
{
    public class WeixinMPDynamicMenuBuilder : IDynamicMenuBuilder
    {
        public void BuildDynamicMenu(BuildDynamicMenuDataContext context)
        {
            // Each child's route path is passed twice, as the second and fifth arguments. Keep
            // both in step when a route changes.
            context.AddDynamicMenu(new DynamicMenuData(
               nameCode: "WeixinMP",
               path: "/weixinmp",
               text: "微信公众号",
               icon: "icon-menu_weixinmp",
               menuChildren: new List<DynamicMenuData>
               {
                  new DynamicMenuData("WeixinMPAccount","/weixinmp/account","公众号账号","icon-menu_weixinmp_autoreply","/weixinmp/account"),
                  new DynamicMenuData("WeixinMPSubscriptionEvent","/weixinmp/subscriptionevent","公众号事件管理","icon-menu_weixinmp_subscriptionevent","/weixinmp/subscriptionevent"),
                  new DynamicMenuData("WeixinMPMenuItem","/weixinmp/menuitem","公众号菜单","icon-menu_weixinmp_menuitem","/weixinmp/menuitem"),

               }
               )
            );
        }
    }
}
