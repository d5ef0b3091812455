/*
 * Exposes WxmpAccount to GraphQL; the shared builder adds its fields from the entity type.
 */
using Sysato.Module.WeixinMP.Domain;
using Moonlit.AspNetCore.GraphQL;

namespace Sysato.Module.WeixinMP.WebConsole.GraphQL
{
    public class WxmpAccountGraphType : AutoObjectGraphType<WxmpAccount>
    {
        public WxmpAccountGraphType(ObjectGraphTypeBuilder objectGraphTypeBuilder) : base(objectGraphTypeBuilder)
        {
            objectGraphTypeBuilder.AddFields<WxmpAccount>(this);
        }
    }
}
