/*
 * Backs a modal message box with a single acknowledge action. OpenDialog builds the view, binds it
 * to this instance, shows it over the main window through a new dialog service, and awaits the
 * close before reactivating the main window. Both the OK command and the key-down command go
 * through OnOkClick to CloseAction, which closes the service with DialogResult.None.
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
    public class MessageOK2DialogViewModel : BindableBase
    {
        private string _Message = string.Empty;
        private IDialogService dialogService;

        public System.Action CloseAction { get; set; }

        public string Message
        {
            get { return _Message; }
            set { SetProperty(ref _Message, value); }
        }

        public DelegateCommand OkCommandClick { get; }
        public ICommand PreviewKeyDownCommand { get; }

        public MessageOK2DialogViewModel()
        {
            OkCommandClick = new DelegateCommand(() =>
            {
                OnOkClick();
            });

            PreviewKeyDownCommand = new RelayCommand(OnOkClick);
        }

        public async Task<DialogResult> OpenDialog(string description)
        {
            MessageOK2Dialog view = new MessageOK2Dialog();
            view.DataContext = this;

            dialogService = new CyneLor.Service.DialogService();
            var owner = Application.Current.MainWindow;

            // OnOkClick invokes this delegate, so OpenDialog must run before either command fires
            // or the call hits a null delegate.
            this.CloseAction = (() =>
            {
                dialogService.Close(DialogResult.None);

                return;
            });

            Message = description;
            var result = await dialogService.ShowAsync(owner, view, this);

            // Gives focus back to the main window once the modal dialog has closed.
            owner.Activate();

            return result;

        }
        private void OnOkClick()
        {
            CloseAction();
        }
    }
}
