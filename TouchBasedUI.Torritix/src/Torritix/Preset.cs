using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.IO;
using TouchBasedUI.Common;

using System.IO.IsolatedStorage;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Paper preset data object
    /// </summary>
    public class Preset : DependencyObject
    {
        /// <summary>
        /// These are dependency properties so that bindings on Name, Description and Image see
        /// later changes.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(Preset), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(Preset), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(BitmapImage), typeof(Preset), new PropertyMetadata(null));

        private PageGenerator generator;
        private AggregatorBuilder builder;
        
        /// <summary>
        /// Callback invoked to edit the constraints featuring the current preset
        /// </summary>
        public Action Edit;

        /// <summary>
        /// Command leading to edit the constraints featuring the current preset
        /// </summary>
        private System.Windows.Input.ICommand editCmd;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="header">Preset name</param>
        /// <param name="description">Preset description</param>
        /// <param name="imageName">The image file name</param>
        /// <param name="image">Bmp data stream</param>
        /// <param name="generator">
        /// Callback to generate a page based on the type of included FeatureOptionSet content
        /// </param>
        /// <param name="builder">Aggregator builder to provide preset constraints' descriptions</param>
        public Preset(string header, string description, string imageName, byte[] image, PageGenerator generator, AggregatorBuilder builder)
        {
            this.generator = generator;
            this.builder = builder;

            Name = header;
            Description = description;

            if (image == null)
            {
                string strContent = " pack://application:,,,/Res/{0}";
                strContent = string.Format(strContent, imageName);

                this.Image = new BitmapImage(new Uri(strContent, UriKind.Absolute));
            }
            else
            {
                // StreamSource must be set between BeginInit and EndInit. The bytes are decoded
                // from memory instead of from a resource.
                BitmapImage source = new BitmapImage();
                source.BeginInit();
                source.StreamSource = new MemoryStream(image);
                source.EndInit();
                this.Image = source;
            }

            // IsEmpty is a plain property, not a dependency property, so bindings get no notice
            // when it changes later.
            IsEmpty = false;
        }

        /// <summary>
        /// Indicates whether the preset is empty
        /// </summary>
        public bool IsEmpty
        {
            get;
            set;
        }

        /// <summary>
        /// Preset Name
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Preset Description
        /// </summary>
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Preset Image
        /// </summary>
        public BitmapImage Image
        {
            get { return (BitmapImage)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Command leading to edit the constraints featuring the current preset
        /// </summary>
        public System.Windows.Input.ICommand EditCommand
        {
            get
            {
                // The command is created once and then reused. It reads Edit each time it runs, so
                // an Edit assigned later still takes effect, and a null Edit makes it do nothing.
                if (editCmd == null)
                {
                    editCmd = new RelayCommand(o =>
                    {
                        if (Edit != null) Edit(); 
                    });
                }
                return editCmd;
            }
        }
    }
}
