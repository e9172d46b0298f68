/*
 * Trigger action that hands the key event arguments it receives to Command, for use with a key
 * event trigger.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace CyneLor.Behavior
{
    public class KeyEventTriggerAction : TriggerAction<UIElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(KeyEventTriggerAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            // Parameters that are not KeyEventArgs are ignored, and the command runs only when
            // CanExecute accepts the same arguments.
            if (parameter is KeyEventArgs e)
            {
                if (Command?.CanExecute(e) == true)
                    Command.Execute(e);
            }
        }
    }
}
