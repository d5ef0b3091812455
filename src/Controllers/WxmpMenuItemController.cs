/*
 * Admin console API for a public account's menu items, plus pushing them to the platform. Items
 * form a tree by ParentId, where 0 marks a top-level item; Create and Edit turn a null ParentId
 * into 0. The CRUD actions change WxmpMenuItem entities through the repository and commit through
 * the unit of work. RefreshMenu reads the enabled items, assembles a WeixinMenu, and sends it with
 * the factory's client for that account.
 */
using Sysato.AspNetCore;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.WebConsole;
using Sysato.AspNetCore.WebConsole.DynamicForm;
using Sysato.AspNetCore.WebConsole.DynamicForm.Controls;
using Sysato.Module.WeixinMP.Domain;
using Sysato.Module.WeixinMP.Enumerations;
using Sysato.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Moonlit;
using Moonlit.Data;
using Moonlit.Domain;
using Moonlit.WeixinMP.Menu;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

namespace Sysato.Module.WeixinMP.WebConsole.Controllers
{
    [SysatoAuthorize(WeixinMPConstants.ModuleName + "/wxmpmenuitem")]
    [ApiController]
    [WebConsoleController]
    public class WxmpMenuItemController : ControllerBase
    {
        private readonly IWeixinMPRepository _repo;
        private readonly IWeixinMPClientFactory _weixinMpClientFactory;
        private readonly IUnitOfWork _uow;
        public WxmpMenuItemController(IWeixinMPRepository repo, IWeixinMPClientFactory weixinMpClientFactory, IUnitOfWork uow)
        {
            _repo = repo;
            _weixinMpClientFactory = weixinMpClientFactory;
            _uow = uow;
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public virtual async Task Edit(long id, WxmpMenuItemCreateOrUpdateInput req)
        {
            // Only an item naming itself as its parent is rejected. Unlike Create, Edit does not
            // check that the parent exists.
            if (id == req.ParentId)
            {
                throw new MoonlitValidationException("不能成为自己的上级菜单");
            }
            // Edit never changes WxmpAccountId, so an item keeps its account even under a new
            // parent.
            var model = _repo.Query<WxmpMenuItem>().ById(id);
            model.ParentId = req.ParentId ?? 0;
            // Type is marked Required on the input, so ApiController model validation stops a null
            // before the null-forgiving Value is reached.
            model.Type = req.Type!.Value;
            model.IsEnabled = req.IsEnabled;
            model.Path = req.Path;
            model.Key = req.Key;
            model.Url = req.Url;
            model.SortIndex = req.SortIndex;
            model.AppId = req.AppId;
            model.Text = req.Text;
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public virtual async Task Delete(long id)
        {
            // Children of the deleted item keep their ParentId. RefreshMenu then skips them,
            // because no loaded root has that id.
            var model = _repo.Query<WxmpMenuItem>().ById(id);
            _repo.Delete(model);
            await _uow.CommitAsync();
        }

        /// <summary>
        /// ParentId options come from the WxmpMenuItemDataOption provider, which returns an empty
        /// list unless its args parse as an account id.
        /// </summary>
        [DynamicForm(Name = "WxmpMenuItemCreateOrUpdateInput")]
        public class WxmpMenuItemCreateOrUpdateInput
        {
            [Display(Name = "上级菜单")]
            [SelectList("WxmpMenuItemDataOption")]
            public long? ParentId { get; set; }

            [Display(Name = "菜单类型")]
            [SelectList("EnumDataOption", Args = nameof(WxmpMenuItemType))]
            [Required(ErrorMessageResourceType = typeof(ValidationResources), ErrorMessageResourceName = nameof(ValidationResources.RequiredSelect))]
            public int? Type { get; set; }

            [Display(Name = "关联其它应用的 APPID")]
            public string? AppId { get; set; }

            [Display(Name = "路径")]
            public string? Path { get; set; }

            [Display(Name = "链接")]
            public string? Url { get; set; }

            [Display(Name = "文本")]
            public string? Text { get; set; }
            [Display(Name = "排序")]
            public int SortIndex { get; set; }
            [Display(Name = "启用")]
            public bool IsEnabled { get; set; }

            [Display(Name = "Key")]
            public string? Key { get; set; }
        }

        [SysatoActionAuthorize("manage")]
        [Route("{wxmpAccountId}")]
        public virtual async Task Create(long wxmpAccountId, WxmpMenuItemCreateOrUpdateInput req)
        {
            var model = new WxmpMenuItem();
            // The route account id is provisional. When a parent is given, the parent's account
            // replaces it, so a child always shares its parent's account. A ParentId that matches
            // no item throws a validation exception before anything is added.
            model.ParentId = req.ParentId ?? 0;
            model.WxmpAccountId = wxmpAccountId;
            model.Type = req.Type!.Value;
            model.IsEnabled = req.IsEnabled;
            model.Key = req.Key;
            model.Path = req.Path;
            model.AppId = req.AppId;
            model.Url = req.Url;
            model.SortIndex = req.SortIndex;
            model.Text = req.Text;

            if (model.ParentId != 0)
            {
                var parent = _repo.Query<WxmpMenuItem>().FirstOrDefault(x => x.Id == model.ParentId) ?? throw new MoonlitValidationException("父节点不存在");
                model.WxmpAccountId = parent.WxmpAccountId;
            }

            _repo.Add(model);

            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public async Task Enable(long id)
        {
            _repo.Query<WxmpMenuItem>().ById(id).IsEnabled = true;
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public async Task Disable(long id)
        {
            _repo.Query<WxmpMenuItem>().ById(id).IsEnabled = false;
            await _uow.CommitAsync();
        }

        [Route("{wxmpAccountId}")]
        [SysatoActionAuthorize("refreshmenu")]
        public async Task RefreshMenu(long wxmpAccountId)
        {
            // Loads only this account's enabled items, sorted by SortIndex. The later Where calls
            // keep that order, so roots and each group's children both come out in SortIndex
            // order.
            var menus = _repo.Query<WxmpMenuItem>().Where(x => x.WxmpAccountId == wxmpAccountId && x.IsEnabled).OrderBy(x => x.SortIndex).ToList();
            WeixinMenu menu = WeixinMenu.Create();
            // Builds only two levels: items with ParentId 0 and their direct children. Deeper
            // items, and children of a disabled parent, are never emitted. Example: roots A
            // (SortIndex 1) and B (2), with B's children C (3) and D (1), give the menu A, B[D,
            // C].
            foreach (var weixinMpMenu in menus.Where(x => x.ParentId == 0))
            {
                var children = menus.Where(x => x.ParentId == weixinMpMenu.Id).ToList();
                // A root with no enabled children becomes an item of its own type. A root with
                // children becomes a container holding only its Text.
                if (children.Count == 0)
                {
                    var menuItemType = Enumeration.FromValue<WxmpMenuItemType>(weixinMpMenu.Type);
                    menu.AddMenuItem(menuItemType.CreateMenuItem(weixinMpMenu));
                }
                else
                {
                    var parentMenu = new WeixinMenuItem(weixinMpMenu.Text);
                    foreach (var childMenu in children)
                    {

                        var menuItemType = Enumeration.FromValue<WxmpMenuItemType>(childMenu.Type);
                        parentMenu.AddMenuItem(menuItemType.CreateMenuItem(childMenu));
                    }
                    menu.AddMenuItem(parentMenu);
                }
            }
            // Deletes the platform's existing menu first, then creates the newly built one.
            var client = _weixinMpClientFactory.GetByAccountId(wxmpAccountId);
            await client.MenuDelete();
            await client.MenuCreate(menu);
        }
    }
}
