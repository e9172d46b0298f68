/*
 * Draws a drag preview above an element. The second constructor paints a rectangle with a
 * VisualBrush of the dragged element. Setting LeftOffset or TopOffset stores a shifted offset and
 * asks the AdornerLayer to update, which calls GetDesiredTransform to add that offset as a
 * translation. The single child is measured and arranged at its own size, so its position comes
 * only from the transform. The adorner must sit in an AdornerLayer for offset changes to show.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CyneLor.Common.Core
{
    public class DragAdorner : Adorner
    {
        protected UIElement _child;
        protected double XCenter;
        protected double YCenter;
        private double _leftOffset;
        private double _topOffset;

        public DragAdorner(UIElement owner)
            : base(owner)
        {
            // A zero-size transparent child: this adorner shows nothing but still has the one
            // child the overrides require.
            _child = new Rectangle()
            {
                Width = 0,
                Height = 0,
                Fill = Brushes.Transparent,
            };
        }

        public DragAdorner(UIElement owner, UIElement adornElement, double opacity, Point dragPos) : base(owner)
        {
            var brush = new VisualBrush(adornElement)
            {
                Opacity = opacity
            };
            // Sizes the rectangle to the rendered bounds of the element and its descendants, so
            // the snapshot matches what is on screen.
            var rect = VisualTreeHelper.GetDescendantBounds(adornElement);
            var r = new Rectangle()
            {
                Width = rect.Width,
                Height = rect.Height
            };
            XCenter = dragPos.X;
            YCenter = dragPos.Y;

            r.Fill = brush;
            _child = r;
        }

        public double LeftOffset
        {
            get
            {
                return _leftOffset;
            }
            set
            {
                // Subtracts the grab point: with dragPos.X at 10, setting 100 stores 90, so the
                // grabbed spot sits 100 from the adorned element's left; the getter then returns
                // 90, not 100.
                _leftOffset = value - XCenter;
                UpdatePosition();
            }
        }

        public double TopOffset
        {
            get
            {
                return _topOffset;
            }

            set
            {
                _topOffset = value - YCenter;
                UpdatePosition();
            }
        }

        private void UpdatePosition()
        {
            if (Parent is AdornerLayer adornerLayer)
            {
                adornerLayer.Update(AdornedElement);
            }
        }

        protected override Visual GetVisualChild(int index) =>
            _child ?? throw new System.InvalidOperationException("_child is null.");

        protected override int VisualChildrenCount => 1;

        protected override Size MeasureOverride(Size finalSize)
        {
            if (_child == null) throw new System.InvalidOperationException("_child is null.");
            _child.Measure(finalSize);
            return _child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (_child == null) throw new System.InvalidOperationException("_child is null.");
            _child.Arrange(new Rect(_child.DesiredSize));
            return finalSize;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));
            return result;
        }
    }
}
