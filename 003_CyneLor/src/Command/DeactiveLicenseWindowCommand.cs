/*
 * Deactivation command for the license window. Execute runs the optional ExecuteHandler and then
 * has the license view model perform deactivation. CanExecute permits execution unless a
 * CanExecuteHandler is set and returns false.
 */
using CyneLor.ViewModels;
using System;
using System.Windows.Input;

namespace CyneLor.Command
{
    public class DeactiveLicenseWindowCommand : ICommand
    {
        public Action<object> ExecuteHandler;
        public Func<object, bool> CanExecuteHandler;

        private LicenseWindowViewModel licenseWindowViewModel;

        public event EventHandler CanExecuteChanged;

        //コンストラクタ
        public DeactiveLicenseWindowCommand(LicenseWindowViewModel vm)
        {
            licenseWindowViewModel = vm;
        }

        public bool CanExecute(object parameter)
        {
            // A null CanExecuteHandler leaves the command enabled.
            return (this.CanExecuteHandler == null || this.CanExecuteHandler(parameter));
        }

        public void Execute(object parameter)
        {
            if (this.ExecuteHandler != null)
            {
                this.ExecuteHandler(parameter);
            }

            // Invoked after the optional handler, whether or not one is set.
            this.licenseWindowViewModel.OnClick_DeactivateButton();
        }

        public void RaiseCanExecuteChanged()
        {
            // Raise this after changing CanExecuteHandler so bound controls refresh their enabled
            // state.
            this.CanExecuteChanged?.Invoke(this, null);
        }
    }
}
