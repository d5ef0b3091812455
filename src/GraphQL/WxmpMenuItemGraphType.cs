/*
 * Exposes WxmpMenuItem to GraphQL; the shared builder adds its fields from the entity type.
 */
using Sysato.Module.WeixinMP.Domain;
using Moonlit.AspNetCore.GraphQL;

namespace Sysato.Module.WeixinMP.WebConsole.GraphQL
{
    public class WxmpMenuItemGraphType : AutoObjectGraphType<WxmpMenuItem>
    {
        public WxmpMenuItemGraphType(ObjectGraphTypeBuilder objectGraphTypeBuilder) : base(objectGraphTypeBuilder)
        {
            objectGraphTypeBuilder.AddFields<WxmpMenuItem>(this);
        }
    }
}
