using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Win32;
using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Interaction logic for QuickPresetEdit.xaml
    /// </summary>
    public partial class QuickPresetEdit : TouchWindow
    {
        /// <summary>
        /// Preset name limit, enforced separately for typed text, the Space key and pasted text.
        /// </summary>
        private const int MAX_LENGTH = 26;
        private PresetSettings settings;
        private ServiceAggregator aggregator;
        private byte[] pickedImage;

        /// <summary>
        /// Parameterless constructor.
        /// It is provided to make the window work on Blend and Visual Studio designers.
        /// </summary>
        public QuickPresetEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the QuickPresetEdit class.
        /// </summary>
        /// <param name="aggr"></param>
        /// <param name="itms"></param>
        /// <param name="presetNames"></param>
        /// <param name="settings"></param>
        /// <param name="isDeletable"></param>
        public QuickPresetEdit(ServiceAggregator aggr, 
                               List<TabItem> itms, 
                               List<String> presetNames, 
                               PresetSettings settings,
                               bool isDeletable)
        {
            InitializeComponent();

            // Only itms is checked; aggr, presetNames and settings are dereferenced below and must
            // not be null.
            if (itms == null)
            {
                throw new ArgumentNullException("itms");
            }

            aggregator = aggr;
            btnDelete.IsEnabled = isDeletable;
            this.settings = settings;
            
            this.tabControl.ItemsSource = itms;
            this.btnCancel.Click += btnCancel_Click;
            this.btnDelete.Click += btnDelete_Click;
            this.btnOk.Command = new RelayCommand(o => btnOk_Execute(), o => btnOk_CanExecute());

            // For a deletable preset its own name is removed from the caller's list in place, so
            // keeping the current name does not fail the duplicate check.
            if (presetNames.Contains(settings.Name))
            {
                if (isDeletable)
                {
                    presetNames.Remove(settings.Name);
                }
            }

            textBlock.Text = aggregator.LangService.GetControlLocalizedString(CapabilityType.ftPresets,
                                                        StringDictionaryKeys.SavePresetDialogTitle);
            presetTitle.Text = aggregator.LangService.GetControlLocalizedString(CapabilityType.ftPresets,
                                                        StringDictionaryKeys.PresetNameEditboxLabel);
            btnEdit.Content = aggregator.LangService.GetControlLocalizedString(CapabilityType.ftPresets,
                                                        StringDictionaryKeys.IconsListboxLabel);
            
            // One-way-to-source into the TextBox's own Tag; the binding exists only to run
            // QuickPresetTitleRule on every keystroke.
            var validationBinding = new Binding
            {
                Source = presetName,
                Path = new PropertyPath("Tag"),
                ValidatesOnDataErrors = true,
                NotifyOnValidationError = true,
                Mode = BindingMode.OneWayToSource,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            QuickPresetTitleRule validationRule = new QuickPresetTitleRule(presetNames);

            validationBinding.ValidationRules.Add(validationRule);
            BindingOperations.SetBinding(presetName, TextBox.TextProperty, validationBinding);
            Validation.AddErrorHandler(presetName, OnValidate);
            // Text is set after the binding and error handler are attached, so an empty or
            // duplicate initial name shows the warning and disables OK right away.
            presetName.Text = this.settings.Name;


            // The stored picture is previewed only for a deletable preset whose name is no longer
            // in the list, which is the case after its own name was removed above.
            if (!presetNames.Contains(this.settings.Name))
            {
                if (isDeletable)
                {
                    byte[] image = this.settings.GetImage();
                    if (image != null)
                    {
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.StreamSource = new MemoryStream(image);
                        bitmap.EndInit();
                        previewImage.Source = bitmap;
                    }
                }
            }

            aggr.BatchUpdate.ValuesUpdated += new EventHandler<ServiceUpdatedEventArgs>(BatchUpdate_ValuesUpdated);

            DataObject.AddPastingHandler(presetName, presetName_OnPaste);
        }

        /// <summary>
        /// State update. Show tool tip window for 5 secs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            // Only updates that carry tooltip text show a popup. It is anchored to the sending
            // element, or to the main grid when the sender is not a FrameworkElement.
            if (!string.IsNullOrWhiteSpace(e.ToolTip))
            {
                FrameworkElement target = e.Sender as FrameworkElement;

                if (target == null)
                {
                    target = this.mainGrid;
                }

                // Customized popup window
                PopUpContent content = new PopUpContent();

                content.Content = e.ToolTip;

                Popup popup = new Popup
                {
                    Child = content,
                    AllowsTransparency = true,
                    StaysOpen = false,
                    Placement = PlacementMode.Top,
                    PlacementTarget = target,
                    PopupAnimation = PopupAnimation.Fade
                };

                popup.IsOpen = true;

                // The popup closes on an outside click (StaysOpen is false) or after 5 seconds;
                // the timer stops after its first tick, and the IsOpen check covers a popup that
                // is already closed.
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();

                timer.Interval = TimeSpan.FromSeconds(5);
                timer.Tick += (sender2, e2) =>
                {
                    timer.Stop();

                    if (popup.IsOpen)
                    {
                        popup.IsOpen = false;
                    }
                };

                timer.Start();
            }
        }


        /// <summary>
        /// Gets a value indicating how the Save Preset dialog window has
        /// been closed.
        /// </summary>
        /// <value>
        /// true if the preset has been confirmed, false if the preset has
        /// been deleted; otherwise null when the dialog was canceled.
        /// </value>
        public bool? Result
        {
            get;
            private set;
        }

        /// <summary>
        /// Handles the "Delete" button. After confirmation the dialog window
        /// is closed with a false result.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data</param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            ConfirmationDialog dialog = new ConfirmationDialog(presetName.Text);
            dialog.Owner = this;
            dialog.ShowDialog();
            // Only a confirmed deletion closes this dialog; declining the confirmation leaves it
            // open for editing.
            if (dialog.Result)
            {
                this.Result = false;
                this.Close();
            }
        }

        /// <summary>
        /// Executes the command of "Cancel" button to save preset. Neither change
        /// is allowed, nor save option is allowed. Upper preset dialog window is
        /// closed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = null;
            this.Close();
        }

        private void btnOk_Execute()
        {
            settings.SetPresetName(presetName.Text);
            if (pickedImage != null)
            {
                settings.SetImage(pickedImage);
            }
            this.Result = true;
            this.Close();
        }

        private bool btnOk_CanExecute()
        {
            // OK is enabled while the name has no validation error; the command re-queries this
            // through CommandManager.
            return !Validation.GetHasError(presetName);
        }

        private void OnValidate(object sender, ValidationErrorEventArgs e)
        {
            // Invalid input is reported on certain scenarios e.g removing existing preset
            // and then entering name for a new one with an invalid format
            // validation.getHasErrors bug (see http://connect.microsoft.com/VisualStudio/feedback/ViewFeedback.aspx?FeedbackID=91529).
            var hasError = Validation.GetHasError(presetName);
            presetNameWarningPanel.Visibility = hasError ? Visibility.Visible : Visibility.Collapsed;
        }

        private void presetName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Resulting length is current length minus the selection being replaced plus the
            // input. With 24 characters, 2 selected and 3 typed that gives 25, which is allowed;
            // with nothing selected it gives 27, which is blocked.
            if (presetName.Text.Length - presetName.SelectedText.Length + e.Text.Length > MAX_LENGTH)
            {
                e.Handled = true;
            }
        }

        private void presetName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // WPF's TextBox handles Space without raising PreviewTextInput, so the length limit is
            // repeated here for that key.
            if ((presetName.Text.Length >= MAX_LENGTH) &&
                (e.Key == Key.Space) &&
                (presetName.SelectedText == string.Empty))
            {
                e.Handled = true;
            }
        }

        void presetName_OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Data that cannot be provided as text passes through unchanged.
            bool isUnicode = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);
            if (isUnicode == false)
            {
                return;
            }

            string[] arrayFormats = e.SourceDataObject.GetFormats();
            string dataFormatReal = arrayFormats.Contains(DataFormats.UnicodeText) ? DataFormats.UnicodeText : DataFormats.Text;
            string preString = e.SourceDataObject.GetData(dataFormatReal).ToString();
            // Empty clipboard text cancels the paste entirely.
            if (string.IsNullOrEmpty(preString))
            {
                e.CancelCommand();
                return;
            }

            // The free room is the limit minus the length that remains after the selection is
            // replaced. With 20 characters and 4 selected, room is 10, so a 14-character paste
            // keeps its first 10. Max keeps the room at 0 when the text is already over the limit.
            var selectedLen = Math.Max(0, MAX_LENGTH + presetName.SelectedText.Length - presetName.Text.Length);
            string postString = preString.Substring(0, Math.Min(preString.Length, selectedLen));

            var newDataObj = new DataObject();
            // The replacement data object carries only the truncated text, as Unicode.
            newDataObj.SetData(DataFormats.UnicodeText, postString);
            e.DataObject = newDataObj;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png, *.bmp) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png; *.bmp";

            bool? result = dlg.ShowDialog();

            if (result.HasValue && result.Value)
            {
                byte[] image = Helpers.GetResizedImage(dlg.FileName, 200, 200);
                // The picture goes into settings only when OK is pressed.
                pickedImage = image;
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(image);
                bitmap.EndInit();
                previewImage.Source = bitmap;
            }
        }
    }

    /// <summary>
    /// This class is implemented to do the validation check for where the name of the title is empty and where setting 
    /// title name to existing preset is done
    /// </summary>
    public class QuickPresetTitleRule : ValidationRule
    {
        /// <summary>
        /// Action function to tell the Quickpreset edit form about the completion of the validation
        /// </summary>
        public Action ValidationCompleted;

        /// <summary>
        /// All the preset titles
        /// </summary>
        private readonly IEnumerable<string> _existTitles;

        /// <summary>
        /// Initialise 
        /// </summary>
        /// <param name="existTitles"></param>
        public QuickPresetTitleRule(IEnumerable<string> existTitles)
        {
            // Titles are held by reference, so changes to the caller's list also change what
            // counts as a duplicate.
            _existTitles = existTitles;
        }

        /// <summary>
        /// This Validation rule helps to check if the preset title name is existing or if it is empty
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Value must be a string or the cast throws. Whitespace-only names are rejected. The
            // duplicate check uses exact, case-sensitive equality. ValidationCompleted is raised
            // on every path before returning.
            if (string.IsNullOrWhiteSpace((string)value))
            {
                if (ValidationCompleted != null)
                {
                    ValidationCompleted();
                }

                return new ValidationResult(false, "Please Enter a title");
            }
            else if (_existTitles.Contains(value))
            {
                if (ValidationCompleted != null)
                {
                    ValidationCompleted();
                }

                return new ValidationResult(false, "This title exists Enter a different title");
            }
            if (ValidationCompleted != null)
            {
                ValidationCompleted();
            }

            return new ValidationResult(true, null);
        }
    }
}
