/*
 * Declares a templated WPF control whose default style is looked up by the control's own type.
 */
using System.Windows;
using System.Windows.Controls;
namespace AutoWeighingSystem.UserControls
{
    public class ccTank : Control
    {
        static ccTank()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccTank), new FrameworkPropertyMetadata(typeof(ccTank)));
        }
       
    }
}
