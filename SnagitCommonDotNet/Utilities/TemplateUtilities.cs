/*
 * Defines an attachable CornerRadius property that any element can carry, with a default of 0, for
 * templates to read and bind to.
 */
namespace SnagitCommonDotNet.Utilities
{
    using System.Windows;

    // CornerRadius, not making circles.
    // http://stackoverflow.com/questions/229404/how-do-i-set-rounded-corners-on-a-element-in-wpf-4-0-in-xaml
    public static class TemplateUtilities
    {
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached(
                "CornerRadius",
                typeof(CornerRadius),
                typeof(TemplateUtilities),
                new PropertyMetadata(new CornerRadius(0))
                );

        /// <summary>
        /// The static Set/Get pair named after the registered property is what lets XAML set it as
        /// TemplateUtilities.CornerRadius on an element.
        /// </summary>
        public static void SetCornerRadius(UIElement element, CornerRadius value)
        {
            element.SetValue(CornerRadiusProperty, value);
        }

        public static CornerRadius GetCornerRadius(UIElement element)
        {
            return (CornerRadius)element.GetValue(CornerRadiusProperty);
        }
    }
}
