// Stand-in for Microsoft.Expression.Interactions (MouseDragElementBehavior), which NuGet does not serve.
// Moves the element with the left mouse button through a TranslateTransform, optionally kept inside its parent.
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Layout
{
    public class MouseDragElementBehavior : Behavior
    {
        private Point start;
        private Vector startOffset;
        private TranslateTransform transform;

        public bool ConstrainToParentBounds { get; set; }

        private UIElement Element => AssociatedObject as UIElement;

        protected override void OnAttached()
        {
            if (Element == null)
                return;
            // Any other render transform, such as a scale or rotation, is replaced and lost here,
            // while the Blend behaviour keeps the element's existing transform and adds the move
            // to it.
            transform = Element.RenderTransform as TranslateTransform;
            if (transform == null)
            {
                transform = new TranslateTransform();
                Element.RenderTransform = transform;
            }
            Element.MouseLeftButtonDown += OnMouseLeftButtonDown;
            Element.MouseMove += OnMouseMove;
            Element.MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        protected override void OnDetaching()
        {
            if (Element == null)
                return;
            Element.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            Element.MouseMove -= OnMouseMove;
            Element.MouseLeftButtonUp -= OnMouseLeftButtonUp;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var parent = VisualTreeHelper.GetParent(Element) as UIElement;
            start = e.GetPosition(parent ?? Element);
            startOffset = new Vector(transform.X, transform.Y);
            Element.CaptureMouse();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!Element.IsMouseCaptured)
                return;
            var parent = VisualTreeHelper.GetParent(Element) as FrameworkElement;
            var delta = e.GetPosition((UIElement)parent ?? Element) - start;
            double x = startOffset.X + delta.X;
            double y = startOffset.Y + delta.Y;
            if (ConstrainToParentBounds && parent != null && Element is FrameworkElement element)
            {
                var origin = element.TranslatePoint(new Point(-transform.X, -transform.Y), parent);
                x = System.Math.Max(-origin.X, System.Math.Min(x, parent.ActualWidth - element.ActualWidth - origin.X));
                y = System.Math.Max(-origin.Y, System.Math.Min(y, parent.ActualHeight - element.ActualHeight - origin.Y));
            }
            transform.X = x;
            transform.Y = y;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Element.ReleaseMouseCapture();
        }
    }
}
