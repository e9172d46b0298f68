/*
 * Code-behind of a dialog view whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace CyneLor.Views
{
    public partial class LicenseDialog : UserControl
    {
        public LicenseDialog()
        {
            this.InitializeComponent();
        }
    }
}
