/*
 * Backs a yes/no confirmation dialog. OpenDialog binds a new view to this instance, shows it over
 * the main window through a fresh dialog service, and stores the awaited outcome in Result as well
 * as returning it. The Yes and No buttons close the service with DialogResult.Yes or
 * DialogResult.No. The key-down command also answers No, and CloseAction closes with None.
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
    public class MessageYesNo3DialogViewModel : BindableBase
    {
        private string _Message = string.Empty;
        private IDialogService dialogService;
        public System.Action CloseAction { get; set; }

        public string Message
        {
            get { return _Message; }
            set { SetProperty(ref _Message, value); }
        }
        /// <summary>
        /// Starts as No so a reader of Result before the dialog closes sees the negative answer.
        /// </summary>
        private DialogResult _Result = DialogResult.No;
        public DialogResult Result
        {
            get { return _Result; }
            set { SetProperty(ref _Result, value); }
        }
        public ICommand NoButton { get; }
        public ICommand YesButton { get; }
        public ICommand PreviewKeyDownCommand { get; }

        public MessageYesNo3DialogViewModel()
        {
            NoButton = new DelegateCommand(OnNoButton);
            YesButton = new DelegateCommand(OnYesButton);
            // The key-down command maps to No, so closing from the keyboard is treated as the
            // negative choice.
            PreviewKeyDownCommand = new RelayCommand(OnNoButton);
        }

        public async Task<DialogResult> OpenDialog(string description)
        {
            MessageYesNo3Dialog view = new MessageYesNo3Dialog();
            view.DataContext = this;

            // A new service is made on each call, and OnYesButton and OnNoButton close through
            // this field, so they depend on OpenDialog having run first.
            dialogService = new CyneLor.Service.DialogService();
            Window owner = Application.Current.MainWindow;
            Message = description;

            this.CloseAction = (() =>
            {
                dialogService.Close(DialogResult.None);

                return;
            });

            // The awaited value overwrites Result, so it reflects the last closed dialog.
            Result = await dialogService.ShowAsync(owner, view, this);
            return Result;
        }
        void OnYesButton()
        {
            dialogService.Close(DialogResult.Yes);
        }

        void OnNoButton()
        {
            dialogService.Close(DialogResult.No);
        }
    }
}
