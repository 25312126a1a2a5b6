/*
 * Templated cell controls whose look comes from their default styles in Themes/Generic.xaml.
 * ccSingleCell and ccStockProcess add object-typed properties for their templates, while
 * ccmodelText and ccSacleOnLineLocal declare no properties of their own, so what they show depends
 * only on their styles and DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControl
{
    /// <summary>单个文字格，显示 ContentNo。</summary>
    public class ccSingleCell : Control
    {
        /// <summary>
        /// Typed object so any value can be set; it defaults to null.
        /// </summary>
        public static readonly DependencyProperty ContentNoProperty =
            DependencyProperty.Register("ContentNo", typeof(object), typeof(ccSingleCell), new PropertyMetadata(null));

        public object ContentNo
        {
            get { return GetValue(ContentNoProperty); }
            set { SetValue(ContentNoProperty, value); }
        }

        /// <summary>
        /// Each class overrides its style key in a static constructor, which runs once per type
        /// before the first instance.
        /// </summary>
        static ccSingleCell()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSingleCell), new FrameworkPropertyMetadata(typeof(ccSingleCell)));
        }
    }

    /// <summary>库存/工艺行，左格 SerialNo，右格 ContentNo。</summary>
    public class ccStockProcess : Control
    {
        public static readonly DependencyProperty SerialNoProperty =
            DependencyProperty.Register("SerialNo", typeof(object), typeof(ccStockProcess), new PropertyMetadata(null));
        /// <summary>
        /// Registered separately from ccSingleCell's ContentNo, so the two dependency properties
        /// are distinct and a style setter must name the right owner type.
        /// </summary>
        public static readonly DependencyProperty ContentNoProperty =
            DependencyProperty.Register("ContentNo", typeof(object), typeof(ccStockProcess), new PropertyMetadata(null));

        public object SerialNo
        {
            get { return GetValue(SerialNoProperty); }
            set { SetValue(SerialNoProperty, value); }
        }

        public object ContentNo
        {
            get { return GetValue(ContentNoProperty); }
            set { SetValue(ContentNoProperty, value); }
        }

        static ccStockProcess()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccStockProcess), new FrameworkPropertyMetadata(typeof(ccStockProcess)));
        }
    }

    /// <summary>手自动文字，显示 DataContext 的 Auto：自动/手动。</summary>
    public class ccmodelText : Control
    {
        static ccmodelText()
        {
            // Without this the control gets no template from Generic.xaml and shows nothing of its
            // own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccmodelText), new FrameworkPropertyMetadata(typeof(ccmodelText)));
        }
    }

    /// <summary>联机/本地文字，显示 DataContext 的 Remote：联机/本地。</summary>
    public class ccSacleOnLineLocal : Control
    {
        static ccSacleOnLineLocal()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSacleOnLineLocal), new FrameworkPropertyMetadata(typeof(ccSacleOnLineLocal)));
        }
    }
}
