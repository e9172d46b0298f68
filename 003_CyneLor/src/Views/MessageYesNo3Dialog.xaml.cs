/*
 * Dialog view code-behind. The constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace CyneLor.Views
{
    public partial class MessageYesNo3Dialog : UserControl
    {
        public MessageYesNo3Dialog()
        {
            this.InitializeComponent();
        }
    }
}
