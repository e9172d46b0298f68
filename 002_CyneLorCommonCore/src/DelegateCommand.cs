/*
 * Adapts delegates to WPF's ICommand so that view models can bind controls to methods. Each
 * command stores one execute delegate and an optional predicate, and CanExecute is true whenever
 * no predicate was given. The generic form casts the bound parameter to T before calling either
 * delegate. The RelayCommand classes only pass their arguments to the matching base constructor,
 * so both names behave the same.
 */
using System;
using System.Windows.Input;

namespace CyneLor.Common.Command
{
    /// <summary>
    /// 引数なしの処理を実行するコマンド
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool>? _canExecute;

        public event EventHandler? CanExecuteChanged;

        public DelegateCommand(Action execute, Func<bool>? canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// ?. gives null when there is no predicate and ?? turns that into true; the parameter is
        /// ignored.
        /// </summary>
        public bool CanExecute(object? parameter) => _canExecute?.Invoke() ?? true;

        public void Execute(object? parameter) => _execute();
    }

    /// <summary>
    /// 引数付きの処理を実行するコマンド (CommandParameter またはイベント引数を受け取る)
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool>? _canExecute;

        public event EventHandler? CanExecuteChanged;

        public DelegateCommand(Action<T> execute, Func<T, bool>? canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// The parameter is cast to T without a check, so a value of another type throws
        /// InvalidCastException here and in Execute.
        /// </summary>
        public bool CanExecute(object? parameter) => _canExecute?.Invoke((T)parameter!) ?? true;

        public void Execute(object? parameter) => _execute((T)parameter!);
    }

    /// <summary>
    /// DelegateCommand と同じ働きのコマンド (ビューモデルによって呼び名が異なる)
    /// </summary>
    public class RelayCommand : DelegateCommand
    {
        public RelayCommand(Action execute, Func<bool>? canExecute = null) : base(execute, canExecute) { }
    }

    /// <summary>
    /// DelegateCommand&lt;T&gt; と同じ働きのコマンド
    /// </summary>
    public class RelayCommand<T> : DelegateCommand<T>
    {
        public RelayCommand(Action<T> execute, Func<T, bool>? canExecute = null) : base(execute, canExecute) { }
    }
}
