// Stand-in for GongSolutions.Wpf.DragDrop (not served here): only the members that the Licensing
// Administrator calls. See DragDrop.cs.
using System;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Implemented by a view model that takes drops; set on the view through DragDrop.DropHandler.
    /// </summary>
    public interface IDropTarget
    {
        void DragOver(DropInfo dropInfo);

        void Drop(DropInfo dropInfo);
    }

    /// <summary>
    /// What is dragged, the item under the mouse and where the dragged item would be inserted.
    /// The handler sets Effects (None refuses the drop) and the adorner it wants shown.
    /// </summary>
    public class DropInfo
    {
        public DropInfo(object data, object targetItem, int insertIndex)
        {
            Data = data;
            TargetItem = targetItem;
            InsertIndex = insertIndex;
            Effects = DragDropEffects.None;
        }

        public object Data { get; private set; }

        public object TargetItem { get; private set; }

        public int InsertIndex { get; private set; }

        public Type DropTargetAdorner { get; set; }

        public DragDropEffects Effects { get; set; }
    }

    /// <summary>
    /// Kinds of drop marker a handler can ask for. The stand-in draws none.
    /// </summary>
    public static class DropTargetAdorners
    {
        public static Type Insert
        {
            get { return typeof(DropTargetInsertionAdorner); }
        }
    }

    /// <summary>
    /// Names the insertion marker.
    /// </summary>
    public sealed class DropTargetInsertionAdorner
    {
        private DropTargetInsertionAdorner()
        {
        }
    }
}
