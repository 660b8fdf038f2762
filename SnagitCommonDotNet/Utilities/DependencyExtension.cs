using System;
using System.Windows.Markup;
using ObsaDex.DependencyInjection;

namespace SnagitCommonDotNet.Utilities
{
    /// <summary>
    /// Used to resolve types in XAML.
    /// https://stackoverflow.com/questions/13500475/access-resources-in-c-sharp-part-of-mvvm-pattern/21381539#21381539
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class DependencyExtension : MarkupExtension
    {
        /// <summary>
        /// Constructors
        /// </summary>
        public DependencyExtension() { }
        /// <summary>
        /// The constructor argument lets XAML pass the type positionally and have it land in Type.
        /// </summary>
        public DependencyExtension(Type type)
        {
            Type = type;
        }

        /// <summary>
        /// Type to resolve
        /// </summary>
        [ConstructorArgument("type")]
        public Type Type { get; set; }

        /// <summary>
        /// Resolves the type
        /// </summary>
        /// <param name="serviceProvider">Unused but required override</param>
        /// <returns>Resolved type for bindings</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // With no type set, such as in a designer preview, this yields null instead of
            // throwing.
            if (Type == null)
            {
                return null; // probably ok Don't design in xaml
            }
            // If the container has not been initialized yet, the null-conditional returns null;
            // otherwise Resolve throws when the type cannot be built.
            return Dependency.DependencyContainer?.Resolve(Type);
        }
    }
}
