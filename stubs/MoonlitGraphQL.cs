// Stand-in for the Moonlit GraphQL helpers, which no registry serves: graph types built on the
// GraphQL package from a class's public properties.
using System.Reflection;
using GraphQL;
using GraphQL.Types;

namespace Moonlit.AspNetCore.GraphQL
{
    /// <summary>
    /// An object graph type whose fields the derived class adds through the builder.
    /// </summary>
    public abstract class AutoObjectGraphType<T> : ObjectGraphType<T>
    {
        protected AutoObjectGraphType(ObjectGraphTypeBuilder objectGraphTypeBuilder)
        {
        }
    }

    public class ObjectGraphTypeBuilder
    {
        /// <summary>
        /// Adds one field per public property of T, nullable where the property is, resolving to
        /// the property's value.
        /// </summary>
        public void AddFields<T>(ObjectGraphType<T> graphType)
        {
            var nullability = new NullabilityInfoContext();
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                bool isNullable = nullability.Create(property).ReadState != NullabilityState.NotNull;
                graphType.Field(property.Name, property.PropertyType.GetGraphTypeFromType(isNullable, TypeMappingMode.OutputType))
                    .Resolve(context => property.GetValue(context.Source));
            }
        }
    }
}
