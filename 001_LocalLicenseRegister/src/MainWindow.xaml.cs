/*
 * Takes the license key typed into the window, rejects obviously malformed input, and passes the
 * key with the machine name from EncryptOperation to RegistryOperation.MakeNewLicRegData before
 * closing the window.
 */
using System.Windows;
using CyneLor.Model;

namespace LocalLicenseRegister
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The only format check is a non-empty text containing a hyphen: "ABC" is rejected and
            // the box cleared, while "A-" passes.
            if (licenseBox.Text == string.Empty || !licenseBox.Text.Contains("-"))
            {
                MessageBox.Show("有効なライセンスキーではありません。", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                licenseBox.Text = string.Empty;
                return;
            }

            var regOp = new RegistryOperation();
            var encrypt = new EncryptOperation();
            // A null machine name is passed on unchanged.
            string? machineName = encrypt.GetMachineName();
            regOp.MakeNewLicRegData(licenseBox.Text, machineName);

            MessageBox.Show("ライセンスキーを登録しました。CyneLorを再起動してください。", "完了", MessageBoxButton.OK, MessageBoxImage.Information);
            Close();
        }
    }
}
