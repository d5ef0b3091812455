// Stand-in for the Sysato web console framework, which no registry serves: only the members this
// module calls. Sign-in and permission checks belong to the console host, which is not rebuilt.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Sysato.AspNetCore
{
    /// <summary>
    /// Serves a console controller's actions under api/webconsole/{controller}/{action}.
    /// </summary>
    public class WebConsoleControllerAttribute : RouteAttribute
    {
        public WebConsoleControllerAttribute() : base("api/webconsole/[controller]/[action]")
        {
        }
    }
}

namespace Sysato.AspNetCore.Authorization
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SysatoAuthorizeAttribute : Attribute
    {
        public SysatoAuthorizeAttribute(string policy)
        {
            Policy = policy;
        }

        public string Policy { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class SysatoActionAuthorizeAttribute : Attribute
    {
        public SysatoActionAuthorizeAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Sysato.AspNetCore.WebConsole
{
    public interface ISysatoWebConsoleBuilder
    {
        IServiceCollection Services { get; }
    }

    public class SysatoWebConsoleBuilder : ISysatoWebConsoleBuilder
    {
        public SysatoWebConsoleBuilder(IServiceCollection services)
        {
            Services = services;
        }

        public IServiceCollection Services { get; }
    }

    public interface ISysatoModule
    {
    }

    public interface IGraphQLModule
    {
    }
}

namespace Sysato.AspNetCore.WebConsole.DynamicForm
{
    public class DynamicFormAttribute : Attribute
    {
        public string? Name { get; set; }
    }
}

namespace Sysato.AspNetCore.WebConsole.DynamicForm.Controls
{
    public class SelectListAttribute : Attribute
    {
        public SelectListAttribute(string dataOption)
        {
            DataOption = dataOption;
        }

        public string DataOption { get; }
        public string? Args { get; set; }
    }
}

namespace Sysato.Formatting
{
    public class EnumerationFormatAttribute : Attribute
    {
        public EnumerationFormatAttribute(Type enumerationType)
        {
            EnumerationType = enumerationType;
        }

        public Type EnumerationType { get; }
    }
}

namespace Sysato.Resources
{
    /// <summary>
    /// Validation messages; {0} is the field's display name.
    /// </summary>
    public static class ValidationResources
    {
        public static string RequiredSelect => "请选择{0}";
        public static string RequiredInput => "请输入{0}";
    }
}

namespace Sysato.AspNetCore.WebConsole.Authorization
{
    public interface IPermissionProvider
    {
        ActionPermissionGroup[] GetPermissionGroups();
    }

    public class ActionPermissionGroup
    {
        public ActionPermissionGroup(string key, string text, params ActionPermission[] permissions)
        {
            Key = key;
            Text = text;
            Permissions = permissions;
        }

        public string Key { get; }
        public string Text { get; }
        public ActionPermission[] Permissions { get; }
    }

    public class ActionPermission
    {
        public ActionPermission(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }
        public string Text { get; }
    }
}

namespace Sysato.AspNetCore.WebConsole.DynamicMenu
{
    public interface IDynamicMenuBuilder
    {
        void BuildDynamicMenu(BuildDynamicMenuDataContext context);
    }

    public class BuildDynamicMenuDataContext
    {
        public List<DynamicMenuData> Menus { get; } = new List<DynamicMenuData>();

        public void AddDynamicMenu(DynamicMenuData menu)
        {
            Menus.Add(menu);
        }
    }

    public class DynamicMenuData
    {
        public DynamicMenuData(string nameCode, string path, string text, string icon, string? url = null, List<DynamicMenuData>? menuChildren = null)
        {
            NameCode = nameCode;
            Path = path;
            Text = text;
            Icon = icon;
            Url = url;
            MenuChildren = menuChildren;
        }

        public string NameCode { get; }
        public string Path { get; }
        public string Text { get; }
        public string Icon { get; }
        public string? Url { get; }
        public List<DynamicMenuData>? MenuChildren { get; }
    }
}

namespace Sysato.SelectOptions
{
    public interface IDataOptionProvider
    {
        List<DataOptionDto> GetData(string args);
    }

    public class DataOptionDto
    {
        public DataOptionDto(object value, string? text)
        {
            Value = value;
            Text = text;
        }

        public object Value { get; }
        public string? Text { get; }
    }
}
