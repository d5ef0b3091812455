/*
 * Admin console API for the module's public-account records: create, edit, enable and disable.
 * Each action loads or builds a WxmpAccount through the repository, changes it, then calls
 * CommitAsync on the injected unit of work. The repository and unit of work are used as a pair in
 * every action. Create and Edit bind the same nested input class.
 */
using Sysato.AspNetCore;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.WebConsole;
using Sysato.AspNetCore.WebConsole.DynamicForm;
using Sysato.Module.WeixinMP.Domain;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Moonlit.Data;
using Moonlit.Domain;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Sysato.Module.WeixinMP.WebConsole.Controllers
{
    [SysatoAuthorize(WeixinMPConstants.ModuleName + "/wxmpaccount")]
    [ApiController]
    [WebConsoleController]
    public class WxmpAccountController : ControllerBase
    {
        /// <summary>
        /// Source of WxmpAccount entities for every action here; each change made through it is
        /// followed by CommitAsync on _uow in the same request.
        /// </summary>
        private readonly IWeixinMPRepository _repo;
        private readonly IUnitOfWork _uow;
        public WxmpAccountController(IWeixinMPRepository repo, IUnitOfWork uow)
        {
            _repo = repo;
            _uow = uow;
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public virtual async Task Edit(long id, WxmpAccountCreateOrUpdateInput req)
        {
            // Edit copies every field from the request. Any field the client leaves out is written
            // as null, or false for IsEnabled, instead of keeping its stored value.
            var model = _repo.Query<WxmpAccount>().ById(id);
            model.Name = req.Name;
            model.AppId = req.AppId;
            model.Secret = req.Secret;
            model.Token = req.Token;
            model.AccessToken = req.AccessToken;
            model.AccessTokenExpireAt = req.AccessTokenExpireAt;
            model.IsEnabled = req.IsEnabled;
            await _uow.CommitAsync();
        }

        /// <summary>
        /// Shared by Create and Edit, so a field added here has to be copied in both actions to
        /// take effect.
        /// </summary>
        [DynamicForm(Name = "WxmpAccountCreateOrUpdateInput")]
        public class WxmpAccountCreateOrUpdateInput
        {
            [Display(Name = "账户名称")]
            public string? Name { get; set; }
            [Display(Name = "公众号 AppId")]
            public string? AppId { get; set; }
            [Display(Name = "公众号 Secret")]
            public string? Secret { get; set; }
            [Display(Name = "公众号 Token")]
            public string? Token { get; set; }
            [Display(Name = "AccessToken")]
            public string? AccessToken { get; set; }
            [Display(Name = "过期时间")]
            public DateTime? AccessTokenExpireAt { get; set; }
            [Display(Name = "是否生效")]
            public bool IsEnabled { get; set; }
        }

        [SysatoActionAuthorize("manage")]
        public virtual async Task Create(WxmpAccountCreateOrUpdateInput req)
        {
            var model = new WxmpAccount();
            model.Name = req.Name;
            model.AppId = req.AppId;
            model.Secret = req.Secret;
            model.Token = req.Token;
            model.AccessToken = req.AccessToken;
            model.AccessTokenExpireAt = req.AccessTokenExpireAt;
            model.IsEnabled = req.IsEnabled;
            _repo.Add(model);
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public async Task Enable(long id)
        {
            // Only IsEnabled changes here. Unlike Edit, every other stored field is left as it
            // was.
            _repo.Query<WxmpAccount>().ById(id).IsEnabled = true;
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public async Task Disable(long id)
        {
            _repo.Query<WxmpAccount>().ById(id).IsEnabled = false;
            await _uow.CommitAsync();
        }
    }
}
