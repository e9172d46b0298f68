using System.Windows.Controls;

namespace CyneLor.Views
{
    /// <summary>
    /// Interaction logic for About2Dialog.xaml
    /// </summary>
    public partial class About2Dialog : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; no state or handlers live here.
        /// </summary>
        public About2Dialog()
        {
            this.InitializeComponent();
        }
    }
}
