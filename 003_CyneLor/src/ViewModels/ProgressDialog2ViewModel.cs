/*
 * Drives a progress dialog that shows either a determinate percentage or an indeterminate busy
 * state. OpenDialog shows the view modally through a new dialog service and maps the awaited
 * result to true only for DialogResult.OK. While it is open, callers feed ProgressChanged, which
 * switches between the two modes. The key-down command calls OnClose, which closes the service
 * with DialogResult.None.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Service;
using CyneLor.Views;

namespace CyneLor.ViewModels
{
    public class ProgressDialog2ViewModel : BindableBase
    {
        private string _DescriptionText;
        /// <summary>
        /// Maximum starts at 100 and Minimum at 0, matching the percent range that ProgressChanged
        /// treats as determinate.
        /// </summary>
        private double _Maximum = 100;
        private string _ProgressText;
        private double _Minimum;
        private double _ProgressValue;
        private bool _IsIndeterminate;
        private IDialogService dialogService;

        public System.Action CloseAction { get; set; }

        public string DescriptionText
        {
            get { return _DescriptionText; }
            set { SetProperty(ref _DescriptionText, value); }
        }
        public string ProgressText
        {
            get { return _ProgressText; }
            set { SetProperty(ref _ProgressText, value); }
        }

        public double Minimum
        {
            get { return _Minimum; }
            set { SetProperty(ref _Minimum, value); }
        }

        public double Maximum
        {
            get { return _Maximum; }
            set { SetProperty(ref _Maximum, value); }
        }

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set { SetProperty(ref _ProgressValue, value); }
        }

        public bool IsIndeterminate
        {
            get { return _IsIndeterminate; }
            set { SetProperty(ref _IsIndeterminate, value); }
        }

        public ICommand PreviewKeyDownCommand { get; }


        public ProgressDialog2ViewModel()
        {
            PreviewKeyDownCommand = new RelayCommand(OnClose);
        }

        public async Task<bool> OpenDialog()
        {
            ProgressDialog2 view = new ProgressDialog2();
            view.DataContext = this;

            dialogService = new DialogService();
            var owner = Application.Current.MainWindow;
            this.CloseAction = (() =>
            {
                dialogService.Close(DialogResult.None);

                return;
            });
            var result = await dialogService.ShowAsync(owner, view, this);

            // Any result other than OK gives false.
            if (result == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        public void ProgressChanged(double? percent)
        {
            // A null percent leaves every property as it was.
            if (percent == null)
            {
                return;
            }

            // Only values above 0 and up to 100 count as a real percentage. For example, 50 sets
            // ProgressValue to 50 and ProgressText to "50%", while 0, a negative value or 150 turn
            // on IsIndeterminate.
            if(0 < percent && percent <= 100)
            {
                IsIndeterminate = false;

                ProgressValue = (double)percent;
                ProgressText = percent.ToString() + "%";
            }
            else
            {
                IsIndeterminate = true;

                // In indeterminate mode, ProgressValue and ProgressText keep their last values and
                // only the description changes. It is empty when the resource or the key is
                // missing.
                DescriptionText = Cmn.Resource?["m_Progress"]?.ToString() ?? string.Empty;
            }
        }

        public void OnClose()
        {
            CloseAction();
        }
    }
}
