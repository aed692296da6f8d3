// Stand-in for GongSolutions.Wpf.DragDrop (not served here): the attached properties that the
// Licensing Administrator's sources view sets. IsDragSource starts a WPF drag of the item under the
// mouse; IsDropTarget hands each drag over and drop to the DropHandler with the item under the
// mouse and the insert index in that item's list. No drop marker is drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        private const string DataFormat = "GongSolutions.Wpf.DragDrop";
        private static Point _dragStart;
        private static object _dragItem;

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDragSource(UIElement target) { return (bool)target.GetValue(IsDragSourceProperty); }

        public static void SetIsDragSource(UIElement target, bool value) { target.SetValue(IsDragSourceProperty, value); }

        public static bool GetIsDropTarget(UIElement target) { return (bool)target.GetValue(IsDropTargetProperty); }

        public static void SetIsDropTarget(UIElement target, bool value) { target.SetValue(IsDropTargetProperty, value); }

        public static IDropTarget GetDropHandler(UIElement target) { return (IDropTarget)target.GetValue(DropHandlerProperty); }

        public static void SetDropHandler(UIElement target, IDropTarget value) { target.SetValue(DropHandlerProperty, value); }

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
            element.PreviewMouseMove -= OnMouseMove;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
                element.PreviewMouseMove += OnMouseMove;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.PreviewDragOver -= OnDragOver;
            element.PreviewDrop -= OnDrop;
            if ((bool)e.NewValue)
            {
                element.PreviewDragOver += OnDragOver;
                element.PreviewDrop += OnDrop;
            }
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(null);
            var container = FindContainer(e.OriginalSource as DependencyObject, sender);
            // Only the single item under the mouse is dragged, and no drag handler is asked; the
            // GongSolutions library drags all selected items of a multi-select list and lets a
            // drag handler allow or refuse the drag.
            _dragItem = container == null ? null : ItemsControl.ItemsControlFromItemContainer(container).ItemContainerGenerator.ItemFromContainer(container);
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragItem == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Vector moved = e.GetPosition(null) - _dragStart;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            object item = _dragItem;
            _dragItem = null;
            System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(DataFormat, item), DragDropEffects.Move);
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = CreateDropInfo(sender, e);
            IDropTarget handler = GetDropHandler((UIElement)sender);
            // With no DropHandler set, the drag is refused in this stub, whereas the GongSolutions
            // library falls back to its default drop handler.
            if (dropInfo != null && handler != null)
            {
                handler.DragOver(dropInfo);
                e.Effects = dropInfo.Effects;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = CreateDropInfo(sender, e);
            IDropTarget handler = GetDropHandler((UIElement)sender);
            if (dropInfo != null && handler != null)
            {
                handler.DragOver(dropInfo);
                if (dropInfo.Effects != DragDropEffects.None)
                {
                    handler.Drop(dropInfo);
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// The target is the item whose container is under the mouse; the insert index is its
        /// index in its own list, or the next one when the mouse is on the container's lower half.
        /// </summary>
        private static DropInfo CreateDropInfo(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormat))
            {
                return null;
            }

            object data = e.Data.GetData(DataFormat);
            var container = FindContainer(e.OriginalSource as DependencyObject, sender) as FrameworkElement;
            if (container == null)
            {
                var items = sender as ItemsControl;
                return new DropInfo(data, null, items == null ? 0 : items.Items.Count);
            }

            ItemContainerGenerator generator = ItemsControl.ItemsControlFromItemContainer(container).ItemContainerGenerator;
            int index = generator.IndexFromContainer(container);
            // Only the vertical mouse position picks the half, so a horizontal list also gets its
            // insert index from Y; the GongSolutions library looks at the list's orientation
            // instead.
            if (e.GetPosition(container).Y > container.ActualHeight / 2)
            {
                index++;
            }

            return new DropInfo(data, generator.ItemFromContainer(container), index);
        }

        /// <summary>
        /// The nearest item container (TreeViewItem, ListBoxItem, ...) at or above the element,
        /// within the element that has the attached property.
        /// </summary>
        private static DependencyObject FindContainer(DependencyObject element, object root)
        {
            while (element != null && element != root)
            {
                if (ItemsControl.ItemsControlFromItemContainer(element) != null)
                {
                    return element;
                }

                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            return null;
        }
    }
}
