/*
 * Code-behind of a dialog view. Its constructor only loads the XAML and adds no other logic.
 */
using System.Windows.Controls;

namespace CyneLor.Views
{
    /// <summary>
    ///試用期間の警告ダイアログが表示さるのでそのときに使われる
    /// </summary>
    public partial class FreeLicenseWarningDialog : UserControl
    {
        public FreeLicenseWarningDialog()
        {
            this.InitializeComponent();
        }
    }
}
