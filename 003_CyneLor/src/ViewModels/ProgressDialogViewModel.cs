/*
 * Controls a save-progress dialog that moves through three button states: saving (only Cancel
 * usable), failed and finished (only OK usable). Closing is signalled by raising
 * RequestCloseWithResult rather than by calling the service directly, and ShowAsync is given this
 * instance. Cancel sets the shared CancelToken flag and raises No, OK raises Yes, and CloseAction
 * raises OK. OpenDialog returns true only when the awaited result is OK.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Service;
using CyneLor.Views;

namespace CyneLor.ViewModels
{
    public class ProgressDialogViewModel : BindableBase, IDialogResultable<DialogResult>
    {
        #region "#define#"
        //------ define ------
        private IDialogService dialogService;
        /// <summary>
        /// Starts at "0%" so the label reads zero before the first ProgressChanged call.
        /// </summary>
        private string _ProgressText = "0%"; //0%
        private string _TitleText = string.Empty;
        private int _ProgressValue;
        private bool _CancelIsEnable = true;
        private bool _OKIsEnable = true;
        private Brush _CancelBackground = Brushes.White;
        private Brush _OKBackground = Brushes.White;
        #endregion

        /// <summary>
        /// Every close path in this class ends by raising this event with a result. With no
        /// subscriber, the null-conditional call does nothing.
        /// </summary>
        public event System.Action<DialogResult>? RequestCloseWithResult;
        public System.Action CloseAction { get; set; }
        public string ProgressText
        {
            get { return _ProgressText; }
            set { SetProperty(ref _ProgressText, value); }
        }

        public string TitleText
        {
            get
            {
                return _TitleText;
            }
            set { SetProperty(ref _TitleText, value); }
        }

        public int ProgressValue
        {
            get { return _ProgressValue; }
            set { SetProperty(ref _ProgressValue, value); }
        }

        public bool CancelIsEnable
        {
            get { return _CancelIsEnable; }
            set { SetProperty(ref _CancelIsEnable, value); }
        }

        public bool OKIsEnable
        {
            get { return _OKIsEnable; }
            set { SetProperty(ref _OKIsEnable, value); }
        }

        public Brush CancelBackground
        {
            get { return _CancelBackground; }
            set { SetProperty(ref _CancelBackground, value); }
        }

        public Brush OKBackground
        {
            get { return _OKBackground; }
            set { SetProperty(ref _OKBackground, value); }
        }

        public DelegateCommand CancelButtonClick { get; }
        public DelegateCommand OKButtonClick { get; }
        public ICommand PreviewKeyDownCommand { get; }

        public ProgressDialogViewModel()
        {
            CancelButtonClick = new DelegateCommand(OnCancelButtonClick);
            OKButtonClick = new DelegateCommand(OnOKButtonClick);

            PreviewKeyDownCommand = new RelayCommand(OnCancelButtonClick);
        }

        public async Task<bool> OpenDialog()
        {
            ProgressDialog view = new ProgressDialog();
            view.DataContext = this;

            dialogService = new CyneLor.Service.DialogService();
            var owner = System.Windows.Application.Current.MainWindow;

            // Of the three results raised in this class, only this OK equals the value OpenDialog
            // tests for. The buttons raise Yes and No.
            this.CloseAction = (() =>
            {
                RequestCloseWithResult?.Invoke(DialogResult.OK);

                return;
            });

            var result = await dialogService.ShowAsync(owner, view, this);

            if (result == DialogResult.OK)
            {
                return true;
            }

            // An OK result has already returned above, so the main window is reactivated only on
            // the non-OK path.
            owner.Activate();

            return false;
        }

        public void OnCancelButtonClick()
        {
            // Set the cancel token flag
            CancelToken.Token = true;
            // The flag is set before raising No, so handlers run during the close already see
            // CancelToken.Token as true.
            RequestCloseWithResult?.Invoke(DialogResult.No);
        }

        public void OnOKButtonClick()
        {
            RequestCloseWithResult?.Invoke(DialogResult.Yes);
        }

        /// <summary>
        /// There is no range check. For example, 37 shows "37%", and values outside 0 to 100 are
        /// shown as given.
        /// </summary>
        public void ProgressChanged(int progressValue)
        {
            this.ProgressValue = progressValue;
            this.ProgressText = progressValue.ToString() + "%";
        }


        /// <summary>
        /// Each public UI method picks a localized title from Cmn.Resource, falls back to an empty
        /// string, and passes it to the matching private state setter.
        /// </summary>
        public void UIFinishedSave()
        {
            UIFinished(Cmn.Resource?["m_CompleteSave"]?.ToString() ?? string.Empty);
        }

        public void UIInitialSave()
        {
            UIInitial(Cmn.Resource?["m_Saving"]?.ToString() ?? string.Empty);
        }

        public void UIFailedSave()
        {
            UIFailed(Cmn.Resource?["m_FailedSave"]?.ToString() ?? string.Empty);
        }

        /// <summary>
        /// Saving state: Cancel is enabled and white, OK is disabled and grey, and progress resets
        /// to 0 with a preparing message in place of a percentage.
        /// </summary>
        private void UIInitial(string title)
        {
            TitleText = title;
            ProgressText = Cmn.Resource?["m_Preparing"]?.ToString() ?? string.Empty;
            ProgressValue = 0;
            CancelIsEnable = true;
            OKIsEnable = false;
            CancelBackground = Brushes.White;
            OKBackground = Brushes.LightGray;
        }

        /// <summary>
        /// Failed state swaps the buttons: OK is enabled and white, Cancel is greyed, and progress
        /// resets to 0%.
        /// </summary>
        private void UIFailed(string title)
        {
            TitleText = title;
            ProgressText = "0%";
            ProgressValue = 0;
            CancelIsEnable = false;
            OKIsEnable = true;
            OKBackground = Brushes.White;
            CancelBackground = Brushes.LightGray;
        }

        /// <summary>
        /// Finished state forces 100% whatever the last ProgressChanged value was, and leaves only
        /// OK usable.
        /// </summary>
        private void UIFinished(string title)
        {
            TitleText = title;
            CancelIsEnable = false;
            OKIsEnable = true;
            CancelBackground = Brushes.LightGray;
            OKBackground = Brushes.White;
            ProgressValue = 100;
            ProgressText = "100%";
        }
    }
}
