/*
 * Backs a password-entry dialog that exposes PassText1, PassText2 and Password as bindable
 * strings. OpenDialog creates the view and a dialog service, points CloseAction at closing the
 * service with whatever result it is handed, then awaits ShowAsync and keeps the outcome in
 * Result. OK closes with DialogResult.OK. Cancel and the key-down command close with
 * DialogResult.Cancel. The entered strings stay on the instance, so the caller can read them after
 * the await.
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
    public class PasswordDialogViewModel : BindableBase
    {
        private string _Password = string.Empty;
        /// <summary>
        /// Starts as No, so Result reads No until OpenDialog overwrites it with the awaited
        /// outcome.
        /// </summary>
        private DialogResult _Result = DialogResult.No;

        private IDialogService dialogService;
        /// <summary>
        /// Unlike _Password, which starts empty, both PassText fields start null.
        /// </summary>
        private string _PassText1;
        private string _PassText2;
        private double _ProgressValue;

        public System.Action<DialogResult> CloseAction { get; set; }

        public string PassText1
        {
            get { return _PassText1; }
            set { SetProperty(ref _PassText1, value); }
        }

        public string PassText2
        {
            get { return _PassText2; }
            set { SetProperty(ref _PassText2, value); }
        }

        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set { SetProperty(ref _ProgressValue, value); }
        }

        public DialogResult Result
        {
            get { return _Result; }
            set { SetProperty(ref _Result, value); }
        }

        public DelegateCommand CancelButtonClick { get; }
        public DelegateCommand OKButtonClick { get; }
        public ICommand PreviewKeyDownCommand { get; }

        public PasswordDialogViewModel()
        {
            CancelButtonClick = new DelegateCommand(OnCancelButtonClick);

            OKButtonClick = new DelegateCommand(OnOKButtonClick);
            PreviewKeyDownCommand = new RelayCommand(OnCancelButtonClick);
        }

        public void OnCancelButtonClick()
        {
            // CloseAction is assigned only in OpenDialog, so this throws if a button fires before
            // the dialog has been opened.
            CloseAction(DialogResult.Cancel);
        }

        public void OnOKButtonClick()
        {
            CloseAction(DialogResult.OK);
        }

        public async Task<DialogResult> OpenDialog()
        {
            PasswordDialog view = new PasswordDialog();
            view.DataContext = this;

            dialogService = new DialogService();
            Window owner = Application.Current.MainWindow;
            // Unlike the other dialogs, this delegate takes the result to close with, so one
            // delegate serves both OK and Cancel.
            this.CloseAction = (result) =>
            {
                dialogService.Close(result);
            };

            Result = await dialogService.ShowAsync(owner, view, this);
            return Result;
        }
    }
}
