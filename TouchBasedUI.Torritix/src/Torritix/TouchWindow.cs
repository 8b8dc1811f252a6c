/*
 * Base window for the touch UI. It can be dragged by any left-button press and closes from a
 * template close button. Its size and margin are captured at initialization. A display change
 * either recenters a center-owner window over its owner or restores the captured size. Each move
 * zeroes the left or top margin when the window sits closer to that screen edge than the captured
 * margin.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using TouchBasedUI.Common;
using System.Windows.Threading;

namespace TouchBasedUI.Torritix
{
    public class TouchWindow : Window
    {
        public static readonly DependencyProperty IsDimmedProperty =
            DependencyProperty.Register("IsDimmed", typeof(bool), typeof(TouchWindow),
                new PropertyMetadata(false));
        
        public bool IsDimmed
        {
            set { SetValue(IsDimmedProperty, value); }
            get { return (bool)GetValue(IsDimmedProperty); }
        }

        private Thickness desiredMargin;
        private Size desiredWndSize;
        private bool cutLeftEdge, cutTopEdge;

        public TouchWindow()
        {
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

            MouseLeftButtonDown += TouchWindow_MouseLeftButtonDown;
            Initialized += TouchWindow_Initialized;
            Loaded += TouchWindow_Loaded;
            Closed += TouchWindow_Closed;
        }

        void TouchWindow_Closed(object sender, System.EventArgs e)
        {
            // The static event would keep a closed window alive, so it is released here.
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
        }

        void TouchWindow_Loaded(object sender, RoutedEventArgs e)
        {
           LocationChanged += TouchWindow_LocationChanged;
        }

        private void TouchWindow_Initialized(object sender, System.EventArgs e)
        {
            desiredWndSize = new Size(Width, Height);
            desiredMargin = Margin;
        }

        ~TouchWindow()
        {
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
                
        }
        void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
            if (WindowStartupLocation == WindowStartupLocation.CenterOwner)
            {
                 var ownerDlg = this.Owner;

                if (ownerDlg != null)
                {
                    Point locationFromScreen = ownerDlg.PointToScreen(new Point(0, 0));

                    // Centers on the owner. For example, an owner at X 100 that is 800 wide, with
                    // this window 400 wide, gives Left = 100 + 400 - 200 = 300.
                    Left = locationFromScreen.X + ownerDlg.ActualWidth / 2 - ActualWidth / 2;
                    Top = locationFromScreen.Y + ownerDlg.ActualHeight / 2 - ActualHeight / 2;
                }

            }
            else
            {
                // Only the captured size is restored; position is left unchanged.
                Width = desiredWndSize.Width;
                Height = desiredWndSize.Height;
            }
        }

        void TouchWindow_LocationChanged(object sender, System.EventArgs e)
        {
            Point locationFromScreen = PointToScreen(new Point(0, 0));

            // With a captured left margin of 20 and the window at screen X 10, cutLeftEdge is true
            // and the left margin becomes 0; right and bottom margins are always kept.
            cutTopEdge =  locationFromScreen.Y < desiredMargin.Top;
            cutLeftEdge = locationFromScreen.X < desiredMargin.Left;

            Margin = new Thickness(
                cutLeftEdge ? 0 : desiredMargin.Left,
                cutTopEdge ? 0 : desiredMargin.Top,
                desiredMargin.Right,
                desiredMargin.Bottom);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The part is optional, but the cast throws if a template supplies it as something
            // other than a Button.
            var closeButton = (Button)GetTemplateChild("PART_CloseButton");
            if (closeButton != null)
            {                
                closeButton.Click += Button_Close_Click;
            }
        }

        void TouchWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs for every left press that reaches the window, so the whole window acts as a
            // drag handle.
            DragMove();
        }

        void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
