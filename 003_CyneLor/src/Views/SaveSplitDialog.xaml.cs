/*
 * WPF user control code-behind whose constructor only loads the control's XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Views
{
    public partial class SaveSplitDialog : UserControl
    {
        public SaveSplitDialog()
        {
            InitializeComponent();
        }
    }
}
