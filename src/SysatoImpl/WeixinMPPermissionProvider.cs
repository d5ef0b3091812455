using Sysato.AspNetCore.WebConsole.Authorization;

namespace Sysato.Module.WeixinMP.WebConsole.SysatoImpl
{
    /// <summary>
    /// Group keys here must equal the strings in the controllers' SysatoAuthorize attributes, and
    /// action names must match SysatoActionAuthorize, or access checks will not line up.
    /// </summary>
    public class WeixinMPPermissionProvider : IPermissionProvider
    {
        public ActionPermissionGroup[] GetPermissionGroups()
        {
            return new ActionPermissionGroup[] {
                 new ActionPermissionGroup($"{WeixinMPConstants.ModuleName}/wxmpaccount","公众号账号",
                    new ActionPermission("manage","管理")
                ), new ActionPermissionGroup($"{WeixinMPConstants.ModuleName}/wxmpsubscriptionevent","公众号事件",
                    new ActionPermission("manage","管理")
                ),

            new ActionPermissionGroup($"{WeixinMPConstants.ModuleName}/wxmpmenuitem","公众号菜单",
                    new ActionPermission("manage","管理"),
                    new ActionPermission("refreshmenu","同步到公众号")
                ),

            };
        }
    }
}
