/*
 * Generic main-window command whose whole behaviour comes from the two delegates assigned after
 * construction. Execute runs ExecuteHandler when it is set and otherwise does nothing.
 */
using CyneLor.ViewModels;
using System;
using System.Windows.Input;

namespace CyneLor.Command
{
    public class MainWindowCommand : ICommand
    {
        public Action<object> ExecuteHandler;
        public Func<object, bool> CanExecuteHandler;

        private MainWindowViewModel m_vm;

        public event EventHandler CanExecuteChanged;

        //コンストラクタ
        public MainWindowCommand(MainWindowViewModel vm)
        {
            m_vm = vm;
        }

        public bool CanExecute(object parameter)
        {
            // The command is enabled when no CanExecuteHandler is set, or when the handler returns
            // true for the parameter.
            return (this.CanExecuteHandler == null || this.CanExecuteHandler(parameter));
        }

        public void Execute(object parameter)
        {
            if (this.ExecuteHandler != null)
            {
                // With no ExecuteHandler assigned, executing the command has no effect.
                this.ExecuteHandler(parameter);
            }
        }

        public void RaiseCanExecuteChanged()
        {
            this.CanExecuteChanged?.Invoke(this, null);
        }
    }

}
