/*
 * Dialog view code-behind. The constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace CyneLor.Views
{
    public partial class SaveMergeDialog : UserControl
    {
        public SaveMergeDialog()
        {
            this.InitializeComponent();
        }
    }
}
