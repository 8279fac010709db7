using System;
using System.Windows;

namespace Painter
{
    /// <summary>
    /// MainWindow.xaml: the carousel of the pictures of one folder
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Creates the window and its carousel
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Hands the folder named by the first command-line argument, or the user's Pictures
        /// folder, to the carousel. Done on Loaded, since the carousel computes its layout from
        /// its actual size at the first assignment.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            string[] args = Environment.GetCommandLineArgs();
            ImageSource source = new ImageSource();
            source.Path = args.Length > 1
                ? args[1]
                : Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            this.imageSelector.ImageSource = source;
        }
    }
}
