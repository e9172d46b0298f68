/*
 * Dialog view code-behind with no logic of its own. The constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace CyneLor.Views
{
    /// <summary>
    /// SecurityDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SecurityDialog : UserControl
    {
        public SecurityDialog()
        {
            InitializeComponent();
        }
    }
}
