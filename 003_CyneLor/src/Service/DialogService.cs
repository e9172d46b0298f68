/*
 * Hosts a view and its view model in a ModalHostWindow, either blocking through ShowDialog or
 * asynchronously through ShowAsync, which disables the owner and awaits a TaskCompletionSource.
 * The result comes from the view model's RequestCloseWithResult event or from Close, and falls
 * back to None when the window closes any other way.
 */
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Views;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Service
{
    public class DialogService : IDialogService
    {
        private Window _dialogWindow;

        public DialogResult ShowDialog(Window owner, UserControl content, object viewModel)
        {
            _dialogWindow = new ModalHostWindow(owner, content, viewModel);

            bool? dialogResult = _dialogWindow.ShowDialog();
            // ShowDialog's true becomes OK; false and null both become No.
            return (dialogResult == true) ? DialogResult.OK : DialogResult.No;
        }

        public void Close(DialogResult result)
        {
            if (_tcs != null && !_tcs.Task.IsCompleted)
            {
                _tcs.TrySetResult(result);
            }

            _dialogWindow?.Close();
            _dialogWindow = null;
        }

        /// <summary>
        /// Created once per service and never reset, so after its first result a later ShowAsync on
        /// the same instance returns that old result at once.
        /// </summary>
        private readonly TaskCompletionSource<DialogResult> _tcs = new();

        public async Task<DialogResult> ShowAsync(Window owner, UserControl content, object viewModel)

        {
            _dialogWindow = new ModalHostWindow(owner, content, viewModel);
            // Show does not block, so the owner is disabled by hand and re-enabled in both close
            // paths below.
            owner.IsEnabled = false;


            if (viewModel is IDialogResultable<DialogResult> resultableVM)
            {
                resultableVM.RequestCloseWithResult += result =>
                {
                    owner.IsEnabled = true;
                    // The result is set first, so the Closed handler below does not replace it
                    // with None.
                    _tcs.TrySetResult(result);
                    _dialogWindow?.Close();
                };
            }

            _dialogWindow.Closed += (s, e) =>
            {
                owner.IsEnabled = true;

                if (!_tcs.Task.IsCompleted)
                    _tcs.TrySetResult(DialogResult.None);
            };

            _dialogWindow.Show();

            return await _tcs.Task;
        }
    }
}
