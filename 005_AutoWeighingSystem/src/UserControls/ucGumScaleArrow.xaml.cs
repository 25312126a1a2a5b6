/*
 * An arrow whose picture switches between two images according to a bool state. A binding on
 * "GumArrowToMixer" goes through xGumArrowToMixer, and its change callback assigns the
 * GumArrowToMixer CLR property. That setter stores the value in the separate "GradeGumToMixer"
 * property and then swaps the image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucGumScaleArrow.xaml 的交互逻辑
    /// </summary>
    public partial class ucGumScaleArrow : UserControl
    {
        #region GumToMixer
        /// <summary>
        /// 缸到混炼机小秤小车状态Property
        /// </summary>
        public static readonly DependencyProperty GradePropertyGumToMixer = DependencyProperty.RegisterAttached("GradeGumToMixer"
            , typeof(bool), typeof(ucGumScaleArrow), new UIPropertyMetadata(false));
        public bool GumArrowToMixer
        {
            get
            {
                // The getter reads GradePropertyGumToMixer, which is updated only through the
                // setter.
                return (bool)GetValue(GradePropertyGumToMixer);
            }
            set
            {
                SetValue(GradePropertyGumToMixer, value);
                try
                {
                    BitmapImage img;
                    // True shows Arrow9g.png and false shows Arrow9w.png. If creating or assigning
                    // the image throws, the exception is swallowed and the earlier image stays,
                    // even though the stored value has already changed.
                    if (value)
                    {
                        img = new BitmapImage(new Uri("../Images/Arrow9g.png", UriKind.Relative));
                        imgArrowToMixer.Source = img;
                    }
                    else
                    {
                        img = new BitmapImage(new Uri("../Images/Arrow9w.png", UriKind.Relative));
                        imgArrowToMixer.Source = img;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// GumArrowToMixer Property 设置状态或批次箱号
        /// </summary>
        public static readonly DependencyProperty xGumArrowToMixer = DependencyProperty.Register("GumArrowToMixer", typeof(bool), typeof(ucGumScaleArrow)
          , new PropertyMetadata(false, (p, args) =>
          {
              // This runs only when the bound value actually changes, so rebinding to the same
              // value does not reload the image.
              ucGumScaleArrow m = (ucGumScaleArrow)p;
              m.GumArrowToMixer = (bool)args.NewValue;
          }));
        #endregion

        public ucGumScaleArrow()
        {
            InitializeComponent();
        }
    }
}
