/*
 * Connects a PdfViewer to a view model without code-behind. Once attached, it copies the viewer's
 * viewport size and scroll offsets into four two-way dependency properties after layout passes. It
 * writes the viewer's current page index into a MainWindowViewModel whenever the page changes. It
 * also turns RotateRequested events from an IRotatable view model into RotatePage calls on the
 * viewer. The rotate subscription follows the ViewModel property: OnAttached makes it for a value
 * set before attaching, OnViewModelChanged moves it when the value changes afterwards, and
 * OnDetaching removes it.
 */
using Microsoft.Xaml.Behaviors;
using CyneLor.Interface;
using CyneLor.ViewModels;
using Patagames.Pdf.Enums;
using Patagames.Pdf.Net.Controls.Wpf;
using System.Windows;
using System.Windows.Input;

namespace CyneLor.Behavior
{
    public class PdfViewerBehavior : Behavior<PdfViewer>
    {
        /// <summary>
        /// Typed as object so any DataContext can be bound. Only an IRotatable value gets its
        /// rotate requests handled, and only a MainWindowViewModel receives page changes.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
     DependencyProperty.Register(
         nameof(ViewModel),
         typeof(object),
         typeof(PdfViewerBehavior),
         new PropertyMetadata(null, OnViewModelChanged));

        public object ViewModel
        {
            get => GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        /// <summary>
        /// A view model bound after the behavior attaches, or replaced later, gets the rotate
        /// subscription that OnAttached gives one set before.
        /// </summary>
        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Before attaching, AssociatedObject is null and the change is left to OnAttached.
            // Subscribing here as well would add the same handler a second time, so each rotate
            // request would run twice.
            if (d is PdfViewerBehavior behavior && behavior.AssociatedObject != null)
            {
                if (e.OldValue is IRotatable oldViewModel)
                    oldViewModel.RotateRequested -= behavior.ExecuteRotate;
                if (e.NewValue is IRotatable newViewModel)
                    newViewModel.RotateRequested += behavior.ExecuteRotate;
            }
        }
        public static readonly DependencyProperty RotatePageCommandProperty =
DependencyProperty.Register(
nameof(RotatePageCommand),
typeof(ICommand),
typeof(PdfViewerBehavior),
new PropertyMetadata(null, OnRotatePageCommandChanged));

        public ICommand RotatePageCommand
        {
            get => (ICommand)GetValue(RotatePageCommandProperty);
            set => SetValue(RotatePageCommandProperty, value);
        }

        private static void OnRotatePageCommandChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is PdfViewerBehavior behavior)
            {
                if (e.NewValue is ICommand command)
                {
                    command.CanExecuteChanged += (_, __) => { };
                }
            }
        }
        public static readonly DependencyProperty SetHorizontalOffsetCommandProperty =
     DependencyProperty.Register(
         nameof(SetHorizontalOffsetCommand),
         typeof(ICommand),
         typeof(PdfViewerBehavior),
         new PropertyMetadata(null, OnSetHorizontalOffsetCommandChanged));

        public ICommand SetHorizontalOffsetCommand
        {
            get => (ICommand)GetValue(SetHorizontalOffsetCommandProperty);
            set => SetValue(SetHorizontalOffsetCommandProperty, value);
        }

        private static void OnSetHorizontalOffsetCommandChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty SetVerticalOffsetCommandProperty =
            DependencyProperty.Register(
                nameof(SetVerticalOffsetCommand),
                typeof(ICommand),
                typeof(PdfViewerBehavior),
                new PropertyMetadata(null));

        public ICommand SetVerticalOffsetCommand
        {
            get => (ICommand)GetValue(SetVerticalOffsetCommandProperty);
            set => SetValue(SetVerticalOffsetCommandProperty, value);
        }

        /// <summary>
        /// Two-way by default, so a plain XAML binding carries the values written by
        /// OnLayoutUpdated back to the source. The default of 0.0 holds until the first layout pass
        /// after attaching.
        /// </summary>
        public static readonly DependencyProperty ViewportWidthProperty =
            DependencyProperty.Register(
                nameof(ViewportWidth),
                typeof(double),
                typeof(PdfViewerBehavior),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double ViewportWidth
        {
            get => (double)GetValue(ViewportWidthProperty);
            set => SetValue(ViewportWidthProperty, value);
        }

        public static readonly DependencyProperty ViewportHeightProperty =
            DependencyProperty.Register(
                nameof(ViewportHeight),
                typeof(double),
                typeof(PdfViewerBehavior),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double ViewportHeight
        {
            get => (double)GetValue(ViewportHeightProperty);
            set => SetValue(ViewportHeightProperty, value);
        }

        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register(
                nameof(HorizontalOffset),
                typeof(double),
                typeof(PdfViewerBehavior),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double HorizontalOffset
        {
            get => (double)GetValue(HorizontalOffsetProperty);
            set => SetValue(HorizontalOffsetProperty, value);
        }

        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register(
                nameof(VerticalOffset),
                typeof(double),
                typeof(PdfViewerBehavior),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double VerticalOffset
        {
            get => (double)GetValue(VerticalOffsetProperty);
            set => SetValue(VerticalOffsetProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null)
                return;

            // Commandの購読
            if (RotatePageCommand != null)
            {
                RotatePageCommand.CanExecuteChanged += (_, __) => { };
                CommandManager.RequerySuggested += (_, __) => { };
            }

            // VM経由の回転要求を購読
            if (ViewModel is IRotatable viewModel)
            {
                viewModel.RotateRequested += ExecuteRotate;
            }
            if (SetHorizontalOffsetCommand != null)
            {
                SetHorizontalOffsetCommand.CanExecuteChanged += (_, __) => { };
            }



            // LayoutUpdated is raised after layout passes anywhere in the visual tree, not only in
            // this viewer. OnLayoutUpdated therefore runs often and has to stay cheap.
            AssociatedObject.LayoutUpdated += OnLayoutUpdated;
            AssociatedObject.CurrentPageChanged += OnCurrentPageChanged;
        }

        /// <summary>
        /// The handlers added in OnAttached are removed, so neither the view model nor the viewer
        /// keeps the behavior alive once the view is gone.
        /// </summary>
        protected override void OnDetaching()
        {
            // Reads the current ViewModel. OnViewModelChanged has already moved the subscription
            // to that value, so this removes the handler that is actually attached.
            if (ViewModel is IRotatable viewModel)
            {
                viewModel.RotateRequested -= ExecuteRotate;
            }
            AssociatedObject.LayoutUpdated -= OnLayoutUpdated;
            AssociatedObject.CurrentPageChanged -= OnCurrentPageChanged;
            base.OnDetaching();
        }

        /// <summary>
        /// Setting a dependency property to the value it already holds raises no change. Unchanged
        /// sizes and offsets therefore do not refresh their bindings on every pass.
        /// </summary>
        private void OnLayoutUpdated(object sender, System.EventArgs e)
        {
            ViewportWidth = AssociatedObject.ViewportWidth;
            ViewportHeight = AssociatedObject.ViewportHeight;
            HorizontalOffset = AssociatedObject.HorizontalOffset;
            VerticalOffset = AssociatedObject.VerticalOffset;
        }

        private void OnCurrentPageChanged(object sender, System.EventArgs e)
        {
            // With any other view model type, the page index is not reported anywhere.
            if (ViewModel is MainWindowViewModel vm)
            {
                vm.PDFCurrentIndex = AssociatedObject.CurrentIndex;
            }
        }

        /// <summary>
        /// PdfViewer本体に対して回転を実行する
        /// </summary>
        public void ExecuteRotate(int pageIndex, PageRotate angle)
        {
            // The null-conditional call makes a rotate request that arrives before attaching or
            // after detaching do nothing.
            AssociatedObject?.RotatePage(pageIndex, angle);
        }
        /// <summary>
        /// Forwards straight to the viewer and does nothing while detached, like ExecuteRotate.
        /// HorizontalOffset is refreshed from the viewer on a later layout pass, not here.
        /// </summary>
        public void ExecuteSetHorizontalOffset(double offset)
        {
            AssociatedObject?.SetHorizontalOffset(offset);
        }
        /// <summary>
        /// Vertical counterpart of ExecuteSetHorizontalOffset, with the same handling of a missing
        /// viewer.
        /// </summary>
        public void ExecuteSetVerticalOffset(double offset)
        {
            AssociatedObject?.SetVerticalOffset(offset);
        }


    }
}
