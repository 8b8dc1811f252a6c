using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Text box that shows a grey hint while it is empty.
    /// </summary>
    public class CustomTextBox : TextBox
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register("Hint", typeof(string),
            typeof(CustomTextBox), new PropertyMetadata(null, (d, e) => ((CustomTextBox)d).UpdateHint()));

        public string Hint
        {
            get { return (string)GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            UpdateHint();
        }

        private void UpdateHint()
        {
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Hint))
            {
                var hint = new TextBlock { Text = Hint, Foreground = Brushes.Gray, Margin = new Thickness(2, 0, 0, 0) };
                Background = new VisualBrush(hint) { AlignmentX = AlignmentX.Left, Stretch = Stretch.None };
            }
            else
            {
                ClearValue(BackgroundProperty);
            }
        }
    }
}
