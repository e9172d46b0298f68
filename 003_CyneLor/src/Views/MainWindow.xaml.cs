/*
 * Creates the main window with a new MainWindowViewModel as its DataContext, set before
 * InitializeComponent loads the XAML.
 */
using CyneLor.ViewModels;
using System.Windows.Controls;

namespace CyneLor.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            DataContext = new MainWindowViewModel();

            this.InitializeComponent();
        }

    }
}
