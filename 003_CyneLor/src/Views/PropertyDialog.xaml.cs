using System.Windows.Controls;

namespace CyneLor.Views
{
    /// <summary>
    /// Interaction logic for PropertyDialog.xaml
    /// </summary>
    public partial class PropertyDialog : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; no state or handlers live here.
        /// </summary>
        public PropertyDialog()
        {
            this.InitializeComponent();
        }
    }
}
