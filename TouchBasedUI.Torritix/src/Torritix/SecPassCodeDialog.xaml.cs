/*
 * Modal dialog that collects a numeric pass code and a job name. The constructor fills in the
 * localized texts, shows the stored password only when it is all digits and of an allowed length,
 * and loads the job name. Text handlers keep the pass box digits-only and hold the job name to 64
 * characters, whether typed, spaced or pasted. Each edit asks WPF to re-query the Ok command,
 * whose CanExecute checks both fields. Ok copies the pass code into PassCode and sets DialogResult
 * to true, while JobName follows the job name box as it changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
	/// <summary>
	/// Interaction logic for SecPassCodeDialog.xaml
	/// </summary>
	public partial class SecPassCodeDialog : TouchWindow
	{
		#region *private vars*

		private ServiceAggregator aggregator;
		/// <summary>
		/// Copied from the password info in the constructor, and Ok_CanExecute reads them to decide
		/// whether Ok is enabled.
		/// </summary>
		private readonly int passMinLength;
		private readonly int passMaxLength;
		private ICommand _okCmd;

		#endregion

		#region *private functions*

		private void TranslateContent( string UserId, int passMinLength, int passMaxLength )
		{
			tbJobName.Hint = aggregator.LangService.GetItemLocalizedString( CapabilityType.ftPrintMode, "JobNameCombobox", "JobNameComboboxDocumentName" ) + " " + UserId;
			lbTitle.Text = aggregator.LangService.GetControlLocalizedString( CapabilityType.ftPrintMode, "PrintModeDlg" );
			lbJobName.Text = aggregator.LangService.GetControlLocalizedString( CapabilityType.ftPrintMode, "JobNameComboboxLabel" );
			lbPassword.Text = aggregator.LangService.GetControlLocalizedString( CapabilityType.ftPrintMode, "PasswordStatic" );

			string passwordMessage = aggregator.LangService.GetControlLocalizedString( CapabilityType.ftPrintMode, "PasswordInfoStaticAlt" ).ToCSharpFormat( "%d", String.Empty );

			// The localized hint, already converted by ToCSharpFormat, is filled with the minimum
			// length as argument 0 and the maximum as argument 1.
			tbPass.Hint = String.Format( passwordMessage, passMinLength, passMaxLength );
			tbPass.MaxLength = passMaxLength;

			lbNotify.Text = aggregator.LangService.GetLocalizedMessage( CapabilityType.ftPrintMode, "MessageNotificationText" );
		}

		#endregion

		/// <summary>
		/// Holds the last digits-only pass text, and tbPass_TextChanged puts it back when an edit
		/// brings in any other character.
		/// </summary>
		private string prevPass = String.Empty;

		#region *public functions*

		/// <summary>
		/// Construct SecPass Codedialog with SecPass Codes parameters
		/// </summary>
		/// <param name="aggr">Service Aggregator</param>
		/// <param name="password">Password Info</param>
		/// <param name="jobName">Job Name Prefix</param>
		/// <param name="UserId">User Id</param>
		public SecPassCodeDialog(ServiceAggregator aggr, FeatureOptionTextInfo password, FeatureOptionTextInfo jobName, FeatureOptionTextInfo UserId)
		{
			InitializeComponent();
			aggregator = aggr;
			TranslateContent((string)UserId.Value, password.MinLength, password.MaxLength);

			string initialPass = (string)password.Value;
			passMinLength = password.MinLength;
			passMaxLength = password.MaxLength;

			// A stored password is shown only if it is non-blank, its length is within
			// MinLength..MaxLength and it is all digits, otherwise the pass box starts empty.
			// Example: with lengths 4..8, both "12a4" and "123" are dropped.
			if(!string.IsNullOrWhiteSpace(initialPass)
			   && initialPass.Length >= password.MinLength
			   && initialPass.Length <= password.MaxLength)
			{
				if(initialPass.All(el => Char.IsDigit(el)))
				{
					prevPass = initialPass;
					tbPass.Text = initialPass;
				}
			}

			tbJobName.Text = (string)jobName.Value;
			DataObject.AddPastingHandler( tbJobName, tbJobName_OnPaste );

		}

		public string JobName
		{
			get;
			private set;
		}

		public string PassCode
		{
            get;
            private set;
		}

		public ICommand Ok
		{
			get
			{
				// Created on the first read and then cached, so every later read returns the same
				// command.
				return _okCmd ?? (_okCmd = new RelayCommand( obj => Ok_Executed( obj ), obj => Ok_CanExecute( obj ) ));
			}
		}

		#endregion

		#region *event handlers*

		private void tbPass_TextChanged( object sender, TextChangedEventArgs e )
		{
			// Example: prevPass is "12" and the user types "a", giving "12a", so the text goes
			// back to "12". Assigning Text raises this handler again, which then just copies the
			// digits into prevPass.
			if(tbPass.Text.Any( el => !Char.IsDigit( el ) ))
			{
				tbPass.Text = prevPass;
			}
			else
			{
				prevPass = tbPass.Text;
			}

			// Makes WPF run Ok_CanExecute again, so the Ok button follows the new lengths.
			CommandManager.InvalidateRequerySuggested();
	    }


		private void tbJobName_TextChanged( object sender, TextChangedEventArgs e )
		{
			JobName = tbJobName.Text;
			CommandManager.InvalidateRequerySuggested();
	    }


		private void tbJobName_PreviewTextInput( object sender, TextCompositionEventArgs e )
		{
			// Works out the length after the input replaces the selection. With 60 characters, 2
			// selected and 7 typed, 60 - 2 + 7 = 65 > 64, so the input is dropped.
			if(tbJobName.Text.Length - tbJobName.SelectedText.Length + e.Text.Length > 64)
			{
				e.Handled = true;
			}
	    }


		private void tbJobName_PreviewKeyDown( object sender, KeyEventArgs e )
		{
			// A space at 64 characters with nothing selected is blocked at key-down. With a
			// selection the space replaces it, so the length cannot grow.
			if(tbJobName.Text.Length >= 64
			   && e.Key == Key.Space
			   && tbJobName.SelectedText == String.Empty)
			{
				e.Handled = true;
			}
		}

        /// <summary>
        /// .NET Offer workaround for Paste-handling
		/// </summary>
        private void tbJobName_OnPaste( object sender, DataObjectPastingEventArgs e )
		{

            bool isText = e.SourceDataObject.GetDataPresent( DataFormats.Text, true );
            if(!isText)
            {
                return;
            }

            var formats = e.SourceDataObject.GetFormats();
            var format = formats.Contains( DataFormats.UnicodeText ) ? DataFormats.UnicodeText : DataFormats.Text;

            var text = e.SourceDataObject.GetData( format ).ToString();
            if(string.IsNullOrEmpty( text ))
			{
				e.CancelCommand();
				return;
			}

		    // Room left once the selection is replaced: 50 characters with 10 selected leave 64 +
		    // 10 - 50 = 24. Math.Max keeps it at 0 when the box already holds more than 64.
		    int maxsize = Math.Max( 0, 64 + tbJobName.SelectedText.Length - tbJobName.Text.Length );
			var slice = text.Substring( 0, Math.Min( text.Length, maxsize ) );

			// The paste goes on with only the cut-down text, stored as Unicode text.
			var newdata = new DataObject();
			newdata.SetData( DataFormats.UnicodeText, slice );
			e.DataObject = newdata;
		}

		private void Ok_Executed( object obj )
		{
			PassCode = tbPass.Text;
			// Setting DialogResult closes a dialog shown with ShowDialog, after which the caller
			// can read PassCode and JobName.
			DialogResult = true;
		}

		private bool Ok_CanExecute( object obj )
		{
            return tbPass.Text.Length >= passMinLength
                   && tbPass.Text.Length <= passMaxLength
                   && !string.IsNullOrWhiteSpace( tbJobName.Text );
		}

        private void btCancel_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
        }
		#endregion
	}
}
