/*
 * Shows a dialog UserControl inside a window owned by another window and binds the control to the
 * given view model. The host copies the owner's position and size when it is created. It copies
 * them again on each move, resize or state change of the owner, until the host closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Views;

/// <summary>
/// Interaction logic for ModalHostWindow.xaml
/// </summary>
public partial class ModalHostWindow : Window
{
    private readonly Window _owner;

    public ModalHostWindow(Window owner, UserControl content, object viewModel)
    {
        InitializeComponent();
        _owner = owner;

        ContentPresenter.Content = content;
        content.DataContext = viewModel;

        Owner = _owner;
        SyncWithOwner();

        _owner.LocationChanged += OnOwnerChanged;
        _owner.SizeChanged += OnOwnerChanged;
        _owner.StateChanged += OnOwnerChanged;
    }

    private void OnOwnerChanged(object? sender, System.EventArgs e) => SyncWithOwner();

    /// <summary>
    /// The owner's handlers are removed, so a closed host is neither kept nor resized.
    /// </summary>
    protected override void OnClosed(System.EventArgs e)
    {
        _owner.LocationChanged -= OnOwnerChanged;
        _owner.SizeChanged -= OnOwnerChanged;
        _owner.StateChanged -= OnOwnerChanged;
        base.OnClosed(e);
    }

    private void SyncWithOwner()
    {
        Left = _owner.Left;
        Top = _owner.Top;
        // ActualWidth and ActualHeight give the owner's rendered size, so the host covers the
        // owner exactly.
        Width = _owner.ActualWidth;
        Height = _owner.ActualHeight;
    }
}
