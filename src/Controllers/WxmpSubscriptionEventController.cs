using System.Threading.Tasks;
using Sysato.AspNetCore.WebConsole.DynamicForm;
using Sysato.Module.WeixinMP.Enumerations;
using Microsoft.AspNetCore.Mvc;
using Moonlit.Data;

namespace Sysato.Module.WeixinMP.WebConsole.Controllers
{
    [AspNetCore.Authorization.SysatoAuthorize("weixinmp/wxmpsubscriptionevent")]
    [AspNetCore.WebConsoleController]
    [ApiController]
    public class WxmpSubscriptionEventController : ControllerBase
    {
        private readonly IWeixinMPRepository _repo;
        private readonly Moonlit.Data.IUnitOfWork _uow;

        public WxmpSubscriptionEventController(IWeixinMPRepository repo, Moonlit.Data.IUnitOfWork uow)
        {
            _repo = repo;
            _uow = uow;
        }

        [Route("{id}")]
        [AspNetCore.Authorization.SysatoActionAuthorize("manage")]
        public virtual async Task Edit(long id, WxmpSubscriptionEventCreateOrUpdateInput req)
        {
            // The entity is loaded and changed in place, so CommitAsync saves these edits without
            // an explicit update call.
            var ent = _repo.Query<Domain.WxmpSubscriptionEvent>().ById(id);
            ent.AccountId = req.AccountId!;
            ent.Parameter = req.Parameter!;
            // Type is nullable and marked Required, so a missing value fails validation instead of
            // silently becoming 0; Value relies on that check.
            ent.Type = req.Type!.Value;
            ent.ReplyContent = req.ReplyContent!;
            // A request that omits IsEnabled binds as false, so editing without it disables the
            // reply.
            ent.IsEnabled = req.IsEnabled;

            await _uow.CommitAsync();
        }

        [AspNetCore.Authorization.SysatoActionAuthorize("manage")]
        public virtual async Task Create(WxmpSubscriptionEventCreateOrUpdateInput req)
        {
            var ent = new Domain.WxmpSubscriptionEvent();
            ent.AccountId = req.AccountId!;
            ent.Parameter = req.Parameter!;
            ent.Type = req.Type!.Value;
            ent.ReplyContent = req.ReplyContent!;
            ent.IsEnabled = req.IsEnabled;

            // A new entity must be added to the repository before the commit, or nothing is saved.
            _repo.Add(ent);
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [AspNetCore.Authorization.SysatoActionAuthorize("manage")]
        public async Task Enable(long id)
        {
            var ent = _repo.Query<Domain.WxmpSubscriptionEvent>().ById(id);
            // Setting the flag to the value it already has still commits, so repeated calls are
            // harmless.
            ent.IsEnabled = true;
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [AspNetCore.Authorization.SysatoActionAuthorize("manage")]
        public async Task Disable(long id)
        {
            var ent = _repo.Query<Domain.WxmpSubscriptionEvent>().ById(id);
            ent.IsEnabled = false;
            await _uow.CommitAsync();
        }


        #region Input Models
        /// <summary>
        /// The same input model serves both Create and Edit; Edit overwrites every field, so the
        /// form must send the full record.
        /// </summary>
        [DynamicForm(Name = nameof(WxmpSubscriptionEventCreateOrUpdateInput))]
        public class WxmpSubscriptionEventCreateOrUpdateInput
        {
            [System.ComponentModel.DataAnnotations.Display(Name = "关联账号")]
            public long AccountId { get; set; }

            [System.ComponentModel.DataAnnotations.Display(Name = "参数")]
            public string Parameter { get; set; }

            [System.ComponentModel.DataAnnotations.Display(Name = "类型")]
            [Formatting.EnumerationFormat(typeof(WeixinMPSubscriptionEventType))]
            [AspNetCore.WebConsole.DynamicForm.Controls.SelectList("EnumDataOption", Args = "WeixinMPSubscriptionEventType")]
            [System.ComponentModel.DataAnnotations.Required(ErrorMessageResourceType = typeof(Resources.ValidationResources), ErrorMessageResourceName = nameof(Resources.ValidationResources.RequiredInput))]
            public int? Type { get; set; }

            [System.ComponentModel.DataAnnotations.Display(Name = "当类型为【客户发送内容】时有效")]
            public string ReplyContent { get; set; }

            [System.ComponentModel.DataAnnotations.Display(Name = "启用")]
            public bool IsEnabled { get; set; }
        }
        #endregion

    }
}
