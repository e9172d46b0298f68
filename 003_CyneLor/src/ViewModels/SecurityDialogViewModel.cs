/*
 * Exposes a SecurityModel to the security dialog: every binding property reads and writes the
 * model directly, and the checked and unchecked commands switch both option groups on or off
 * together. OpenDialog shows the view without blocking through a fresh DialogService and wires
 * CloseAction to close it with None. Closing through the button or the key command first calls
 * SecurityModel.Set and then CloseAction.
 */
using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Service;
using CyneLor.Views;
using System;
using System.Windows;
using System.Windows.Input;

namespace CyneLor.ViewModels
{
    public class SecurityDialogViewModel : BindableBase
    {
        /// <summary>
        /// Sole holder of the dialog state; the view model has no backing fields, so whatever the
        /// model holds after closing is what the dialog left there.
        /// </summary>
        private Model.SecurityModel SecurityModel;
        private Interface.IDialogService dialogService;
        public Action CloseAction { get; set; }

        #region binding

        public bool Group1Enabled
        {
            get { return SecurityModel.Group1Enabled; }
            set { SecurityModel.Group1Enabled = value; }
        }

        public bool Group2Enabled
        {
            get { return SecurityModel.Group2Enabled; }
            set { SecurityModel.Group2Enabled = value; }
        }

        public bool SecurityEnabledChecked
        {
            get { return SecurityModel.SecurityChecked; }
            set { SecurityModel.SecurityChecked = value; }
        }

        public bool PrintChecked
        {
            get { return SecurityModel.PrintChecked; }
            set { SecurityModel.PrintChecked = value; }
        }

        public bool CommentChecked
        {
            get { return SecurityModel.CommentChecked; }
            set { SecurityModel.CommentChecked = value; }
        }

        public bool FormChecked
        {
            get { return SecurityModel.FormChecked; }
            set { SecurityModel.FormChecked = value; }
        }

        public bool AssemblyChecked
        {
            get { return SecurityModel.AssemblyChecked; }
            set { SecurityModel.AssemblyChecked = value; }
        }

        public bool ModifyChecked
        {
            get { return SecurityModel.ModifyChecked; }
            set { SecurityModel.ModifyChecked = value; }
        }

        public bool CopyChecked
        {
            get { return SecurityModel.CopyChecked; }
            set { SecurityModel.CopyChecked = value; }
        }

        public bool AccessibilityChecked
        {
            get { return SecurityModel.AccessibilityChecked; }
            set { SecurityModel.AccessibilityChecked = value; }
        }

        public string OpenPassword
        {
            get { return SecurityModel.OpenPassword; }
            set { SecurityModel.OpenPassword = value; }
        }

        public string EditPassword
        {
            get { return SecurityModel.EditPassword; }
            set { SecurityModel.EditPassword = value; }
        }

        public Model.SecurityItem Security
        {
            get { return SecurityModel.Security; }
            set { SecurityModel.Security = value; }
        }


        #endregion

        #region Commands

        public DelegateCommand CloseButtonClick { get; }

        public ICommand PreviewKeyDownCommand { get; }

        /// <summary>
        /// Both commands take no parameter and only set the two group flags on the model.
        /// </summary>
        public ICommand CheckedCommand { get; }
        public ICommand UncheckedCommand { get; }
        #endregion


        public SecurityDialogViewModel(Model.SecurityModel SecurityModel)
        {
            this.SecurityModel = SecurityModel;
            this.SubscribeToModel(this.SecurityModel);
            CloseButtonClick = new DelegateCommand(() => OnCloseButtonClick());

            // Key presses bound to this command take the same save-and-close path as the close
            // button.
            PreviewKeyDownCommand = new RelayCommand(OnCloseButtonClick);
            CheckedCommand = new RelayCommand(OnChecked);
            UncheckedCommand = new RelayCommand(OnUnchecked);

        }

        /// <summary>
        /// Each call builds a new view and a new DialogService, since a service's completion source
        /// can be completed only once.
        /// </summary>
        public async void OpenDialog()
        {
            SecurityDialog view = new();
            dialogService = new DialogService();
            Window owner = Application.Current.MainWindow;

            // Until this line runs CloseAction is null, so invoking either close command before
            // OpenDialog throws in OnCloseButtonClick.
            CloseAction = () => dialogService.Close(DialogResult.None);

            // The returned result is discarded; the dialog's outcome lives only in SecurityModel.
            await dialogService.ShowAsync(owner, view, this);
        }

        private void OnCloseButtonClick()
        {
            // Set runs before the window closes; if it throws, CloseAction is skipped and the
            // dialog stays open.
            SecurityModel.Set();
            CloseAction.Invoke();
        }

        private void OnChecked()
        {
            OnSecurityChecked();
        }

        private void OnUnchecked()
        {
            OnSecurityUnchecked();
        }
        /// <summary>
        /// Both groups follow the security checkbox together; neither helper touches the individual
        /// options or the passwords.
        /// </summary>
        internal void OnSecurityChecked()
        {
            SecurityModel.Group1Enabled = true;
            SecurityModel.Group2Enabled = true;
        }

        internal void OnSecurityUnchecked()
        {
            SecurityModel.Group1Enabled = false;
            SecurityModel.Group2Enabled = false;
        }

    }
}
