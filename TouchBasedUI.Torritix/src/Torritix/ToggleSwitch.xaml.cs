/*
 * Check box whose content shows OnText when checked and OffText otherwise, with "On" and "Off" as
 * defaults. The Checked and Unchecked handlers swap the content on each change of state, and
 * SetChecked sets the state and the content together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TouchBasedUI.Torritix {
	/// <summary>
	/// Check box that shows its on or off text as content.
	/// </summary>
	public class ToggleSwitch : System.Windows.Controls.CheckBox {
		#region *static vars*
		public static readonly DependencyProperty OnTextProperty = DependencyProperty.Register( "OnText", typeof( string ),
			typeof( ToggleSwitch ), new PropertyMetadata( "On" ) );
		public static readonly DependencyProperty OffTextProperty = DependencyProperty.Register( "OffText", typeof( string ),
			typeof( ToggleSwitch ), new PropertyMetadata( "Off" ) );
		#endregion

		#region *ctors*
		public ToggleSwitch()
			: base() {

			this.Checked += new RoutedEventHandler( ToggleSwitch_Checked );
			this.Unchecked += new RoutedEventHandler( ToggleSwitch_Unchecked );
			// A new CheckBox starts unchecked, so OffText is shown first.
			this.Content = !this.IsChecked.HasValue || !this.IsChecked.Value ? this.OffText : this.OnText;
		}
		#endregion

		#region *event handlers*
		private void ToggleSwitch_Unchecked( object sender, RoutedEventArgs e ) {
			this.Content = OffText;
		}

		private void ToggleSwitch_Checked( object sender, RoutedEventArgs e ) {
			this.Content = OnText;
		}
		#endregion

		#region *public metods*
		public void SetChecked( bool bValue ) {
			this.IsChecked = bValue;
			// The content is set here as well because Checked and Unchecked do not fire when the
			// state does not change. SwitchBox sets new OnText and OffText and then calls this, so
			// the new text shows even when the state stays the same.
			this.Content = !this.IsChecked.HasValue || !this.IsChecked.Value ? this.OffText : this.OnText;
		}
		#endregion

		#region *public properties*
		public string OnText {
			get { return (string)this.GetValue( OnTextProperty ); }
			set { this.SetValue( OnTextProperty, value ); }
		}
		public string OffText {
			get { return (string)this.GetValue( OffTextProperty ); }
			set { this.SetValue( OffTextProperty, value ); }
		}
		#endregion
	}
}
