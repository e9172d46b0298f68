/*
 * Dialog view code-behind. The constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace CyneLor.Views
{
    public partial class MessageOK2Dialog : UserControl
    {
        public MessageOK2Dialog()
        {
            this.InitializeComponent();
        }
    }
}
