/*
 * Edits a document's properties in a dialog whose properties read and write straight through to
 * the PropertyModel passed in at construction. OpenDialog fills Application with one of two
 * resource strings chosen by Li.la, then shows the view and awaits it without returning a result.
 * Closing through the button or the key-down command calls PropertyModel.Set and then closes with
 * DialogResult.None.
 */
using System;
using System.Windows;
using System.Windows.Input;

using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Model;
using CyneLor.Service;
using CyneLor.Views;

namespace CyneLor.ViewModels
{
    public class PropertyDialogViewModel : CyneLor.Common.Core.BindableBase
    {
        /// <summary>
        /// Kept as a public field, so the caller that passed the model in reaches the same instance
        /// and its edits.
        /// </summary>
        public PropertyModel PropertyModel;

        private IDialogService dialogService;
        public System.Action CloseAction { get; set; }

        /// <summary>
        /// These setters write to the model without calling SetProperty, so they raise no change
        /// notification themselves.
        /// </summary>
        public string Title
        {
            get { return PropertyModel.Title; }
            set { PropertyModel.Title = value; }
        }

        public string Author
        {
            get { return PropertyModel.Author; }
            set { PropertyModel.Author = value; }
        }
        public string SubTitle
        {
            get { return PropertyModel.SubTitle; }
            set { PropertyModel.SubTitle = value; }
        }
        public string Keyword
        {
            get { return PropertyModel.Keyword; }
            set { PropertyModel.Keyword = value; }
        }
        public string Application
        {
            get { return PropertyModel.Application; }
            set { PropertyModel.Application = value; }
        }
        public DocumentProperty Property
        {
            get { return PropertyModel.Property; }
            set { PropertyModel.Property = value; }
        }

        public ICommand OnPreviewKeyDownCommand { get; }

        public DelegateCommand CloseButtonClick { get; }
        public ICommand PreviewKeyDownCommand { get; }

        public PropertyDialogViewModel(PropertyModel PropertyModel)
        {
            this.PropertyModel = PropertyModel;
            SubscribeToModel(this.PropertyModel);
            PreviewKeyDownCommand = new RelayCommand(OnCloseButtonClick);
            CloseButtonClick = new DelegateCommand(() =>
            {
                OnCloseButtonClick();
            });
        }

        /// <summary>
        /// Because this is async void, callers cannot await the dialog's close or observe its
        /// result.
        /// </summary>
        public async void OpenDialog()
        {
            PropertyDialog view = new PropertyDialog();
            view.DataContext = this;

            dialogService = new CyneLor.Service.DialogService();
            var owner = System.Windows.Application.Current.MainWindow;

            this.CloseAction = (() =>
            {
                dialogService.Close(DialogResult.None);

                return;
            });
            // Each open overwrites the model's Application value. A missing resource gives an
            // empty string.
            Application = Li.la ? (Cmn.Resource?["property_application_PRO"]?.ToString() ?? string.Empty) : (Cmn.Resource?["property_application_FREE"]?.ToString() ?? string.Empty);

            await dialogService.ShowAsync(owner, view, this);
        }

        private void OnCloseButtonClick()
        {
            // Set runs before CloseAction, so the model is committed before the dialog closes.
            PropertyModel.Set();
            CloseAction();
        }
    }
}
