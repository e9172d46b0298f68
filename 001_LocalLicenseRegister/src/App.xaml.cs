using System.Windows;

namespace LocalLicenseRegister
{
    public partial class App : Application
    {
    }
}
