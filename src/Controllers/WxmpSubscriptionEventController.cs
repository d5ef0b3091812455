/*
 * Web-console API for subscription-event records under the module's permission path, where every
 * action needs the "manage" right. Create and Edit copy the same input model onto an entity, while
 * Enable and Disable flip only its enabled flag. Each action loads or builds the entity through
 * the repository, changes it, and then calls the unit of work's CommitAsync, which is where the
 * changes are written.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Sysato.AspNetCore;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.WebConsole.DynamicForm;
using Sysato.AspNetCore.WebConsole.DynamicForm.Controls;
using Sysato.Formatting;
using Sysato.Module.WeixinMP.Domain;
using Sysato.Module.WeixinMP.Enumerations;
using Sysato.Resources;
using Microsoft.AspNetCore.Mvc;
using Moonlit.Data;

namespace Sysato.Module.WeixinMP.WebConsole.Controllers
{
    [SysatoAuthorize(WeixinMPConstants.ModuleName + "/wxmpsubscriptionevent")]
    [WebConsoleController]
    [ApiController]
    public class WxmpSubscriptionEventController : ControllerBase
    {
        private readonly IWeixinMPRepository _repo;
        private readonly IUnitOfWork _uow;

        public WxmpSubscriptionEventController(IWeixinMPRepository repo, IUnitOfWork uow)
        {
            _repo = repo;
            _uow = uow;
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public virtual async Task Edit(long id, WxmpSubscriptionEventCreateOrUpdateInput req)
        {
            var ent = _repo.Query<WxmpSubscriptionEvent>().ById(id);
            ent.AccountId = req.AccountId;
            ent.Parameter = req.Parameter;
            // The null-forgiving access relies on the Required attribute, since [ApiController]
            // answers with a 400 before this action runs when Type is missing.
            ent.Type = req.Type!.Value;
            ent.ReplyContent = req.ReplyContent;
            ent.IsEnabled = req.IsEnabled;

            await _uow.CommitAsync();
        }

        [SysatoActionAuthorize("manage")]
        public virtual async Task Create(WxmpSubscriptionEventCreateOrUpdateInput req)
        {
            var ent = new WxmpSubscriptionEvent();
            ent.AccountId = req.AccountId;
            ent.Parameter = req.Parameter;
            ent.Type = req.Type!.Value;
            ent.ReplyContent = req.ReplyContent;
            ent.IsEnabled = req.IsEnabled;

            // Add only registers the new entity; nothing is stored until CommitAsync.
            _repo.Add(ent);
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public async Task Enable(long id)
        {
            var ent = _repo.Query<WxmpSubscriptionEvent>().ById(id);
            // Setting an already enabled record again still commits, so repeated calls are
            // harmless.
            ent.IsEnabled = true;
            await _uow.CommitAsync();
        }

        [Route("{id}")]
        [SysatoActionAuthorize("manage")]
        public async Task Disable(long id)
        {
            var ent = _repo.Query<WxmpSubscriptionEvent>().ById(id);
            ent.IsEnabled = false;
            await _uow.CommitAsync();
        }


        #region Input Models
        /// <summary>
        /// Create and Edit share this model, and it also serves as the dynamic form definition
        /// named after the class.
        /// </summary>
        [DynamicForm(Name = nameof(WxmpSubscriptionEventCreateOrUpdateInput))]
        public class WxmpSubscriptionEventCreateOrUpdateInput
        {
            [Display(Name = "关联账号")]
            public long AccountId { get; set; }

            [Display(Name = "参数")]
            public string Parameter { get; set; }

            [Display(Name = "类型")]
            [EnumerationFormat(typeof(WeixinMPSubscriptionEventType))]
            [SelectList("EnumDataOption", Args = nameof(WeixinMPSubscriptionEventType))]
            [Required(ErrorMessageResourceType = typeof(ValidationResources), ErrorMessageResourceName = nameof(ValidationResources.RequiredInput))]
            public int? Type { get; set; }

            /// <summary>
            /// The label limits ReplyContent to one event type, but both actions store it for every
            /// type.
            /// </summary>
            [Display(Name = "当类型为【客户发送内容】时有效")]
            public string ReplyContent { get; set; }

            [Display(Name = "启用")]
            public bool IsEnabled { get; set; }
        }
        #endregion

    }
}
