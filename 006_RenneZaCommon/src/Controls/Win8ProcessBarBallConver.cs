/*
 * A value converter that turns a size into the offset at which a ball of BallSize is centered
 * within it; BallSize is a dependency property defaulting to 6.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Common.Controls
{
    public class Win8ProcessBarBallConver : Win8ProcessBarConver
    {
        ///<summary>
        /// 主圆尺寸属性
        ///</summary>
        public static readonly DependencyProperty BallSizeProperty = DependencyProperty.Register("BallSize", typeof(double), typeof(Win8ProcessBarBallConver), new UIPropertyMetadata(6.0));


        /// <summary>
        ///  主圆尺寸
        /// </summary>
        public double BallSize
        {
            get { return (double)GetValue(BallSizeProperty); }
            set { SetValue(BallSizeProperty, value); }
        }


        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double)
            {
                double size = (double)value;

                // For example, size 40 with BallSize 6 gives 20 - 3 = 17; values that are not
                // double pass through unchanged.
                value = size / 2 - this.BallSize / 2;
            }
            return value;
        }
    }
}
