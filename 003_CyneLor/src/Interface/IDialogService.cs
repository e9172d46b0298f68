/*
 * Contract for showing a user control with its view model as a dialog owned by a window, either
 * modally or awaited, and for closing it with a result.
 */
using static CyneLor.Common.Core.Enums;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Interface
{
    public interface IDialogService
    {
        DialogResult ShowDialog(Window owner, UserControl control, object viewModel);
        Task<DialogResult> ShowAsync(Window owner, UserControl content, object viewModel);
        void Close(DialogResult result);
    }
}
