using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// <para>
    /// The <see cref="VisualHelper" /> class provides a handful of methods to make it easier to work with
    /// the visual tree.Visual trees are used in WPF as a traversable structure that contains all of the WPF elements and other objects that are declared in markup or built in code.
    /// The tree is used to connect the presentation features of WPF  to performant rendering engine that are lightweight in nature.
    /// The <see cref="VisualHelper"/> class is mainly used when one needs to control how items contained in a list box or tree view container
    /// are rendered.
    /// </para>
    /// </summary>
    /// <seealso href="http://msdn.microsoft.com/en-us/library/ms754072.aspx">Visual Tree</seealso>
    public static class VisualHelper
    {
        /// <summary>
        /// Gets a parent of the given element using the visual tree.
        /// </summary>
        /// <param name="element">The element used to find a <see cref="Visual"/> parent of.</param> 
        /// <returns>The <see cref="Visual"/> parent of <paramref name="element" /> or <c>null</c> (<c>Nothing</c> in Visual Basic) if a parent <see cref="DependencyObject"/> cannot be found.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        public static Visual GetParent(this DependencyObject element)
        {
            if (element == null) throw new ArgumentNullException("element");
            // The cast returns null when the parent is not a Visual, such as a 3D visual, which
            // ends the walks built on this method.
            return VisualTreeHelper.GetParent(element) as Visual;
        }

        /// <summary>
        /// Gets the first ancestor of a specified type within the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of element to find as our ancestor.</typeparam>
        /// <param name="element">The element used to find an ancestor of type <typeparamref name="T"/>.</param>
        /// <returns>The matched or <c>null</c> (<c>Nothing</c> in Visual Basic) if no ancestor can be found.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        public static T GetAncestor<T>(this DependencyObject element) where T : Visual
        {
            if (element == null) throw new ArgumentNullException("element");

            // The search starts at the parent, so the element itself is never returned even if it
            // is of type T.
            Visual ancestor = element.GetParent();
            // The climb stops at the first match or when it reaches a parent that is null or not a
            // Visual.
            while ((ancestor != null) && !(ancestor is T))
                ancestor = ancestor.GetParent();

            return ancestor as T; // This is nice because if the cast fails, the return value is nothing
        }

        /// <summary>
        /// Gets the children of the <paramref name="element" /> using the visual tree.
        /// </summary>
        /// <param name="element">The element used to get a list of children from the visual tree.</param>
        /// <returns>An enumerable containing the child <see cref="Visual"/>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        /// <remarks>
        /// This method is not lazy and will return an enumerable.
        /// </remarks>
        public static IEnumerable<Visual> GetChildren(this DependencyObject element)
        {
            if (element == null) throw new ArgumentNullException("element");
            return element.GetChildren<Visual>();
        }

        /// <summary>
        /// Gets the children of the <paramref name="element" /> using the visual tree as type: <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of children we want to get as an enumerable.</typeparam>
        /// <param name="element">The element to search against.</param>
        /// <returns>An enumerable containing the child <see cref="Visual"/> as type: <typeparamref name="T"/>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        /// <remarks>
        /// This method is not lazy and will return an enumerable.
        /// </remarks>
        public static IEnumerable<T> GetChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null) throw new ArgumentNullException("element");

            // The list capacity is only a starting size; nested matches can make the list grow
            // beyond it.
            int childrenCount = VisualTreeHelper.GetChildrenCount(element);
            var children = new List<T>(childrenCount);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);

                // A matching child is added and its own children are not searched, so matches
                // nested inside a match are skipped.
                if (child is T)
                {
                    children.Add((T) child);
                }
                else if (child != null)
                {
                    // A child that does not match is searched recursively, so matches at any depth
                    // below it are collected.
                    children.AddRange(child.GetChildren<T>());
                }
            }

            // The whole list is built before it is returned, so later tree changes do not affect
            // it.
            return children;
        }

        /// <summary>
        /// Gets the children of the <paramref name="element" /> using the visual tree as type: <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of children we want to get as an enumerable.</typeparam>
        /// <param name="element">The element to search against.</param>
        /// <returns>An enumerable containing the child <see cref="Visual"/> as type: <typeparamref name="T"/>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        /// <remarks>
        /// This method is not lazy and will return an enumerable.
        /// </remarks>
        public static IEnumerable<T> GetImmediateChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null) throw new ArgumentNullException("element");

            int childrenCount = VisualTreeHelper.GetChildrenCount(element);
            // Only the direct children are examined; there is no recursion here.
            var children = new List<T>(childrenCount);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);

                if (child is T)
                {
                    children.Add((T) child);
                }
            }

            return children;
        }

        /// <summary>
        /// Gets the children of the <paramref name="element" /> using the logical tree.
        /// </summary>
        /// <param name="element">The element used to get a list of children from the logical tree.</param>
        /// <returns>An enumerable containing the child <see cref="DependencyObject"/>.</returns>        
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        public static IEnumerable<DependencyObject> GetLogicalChildren(this DependencyObject element)
        {
            if (element == null) throw new ArgumentNullException("element");

            // Logical children may include strings or other plain objects, and OfType drops them.
            return LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>();
        }

        /// <summary>
        /// Gets the children of the <paramref name="element" /> using the logical tree.
        /// </summary>
        /// <typeparam name="T">The type of children we want to get as an enumerable.</typeparam>
        /// <param name="element">The element to search against.</param>
        /// <returns>An enumerable containing the child <see cref="DependencyObject"/> as type: <typeparamref name="T"/>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        /// <remarks>
        /// This method is not lazy and will return an enumerable.
        /// </remarks>
        public static IEnumerable<T> GetLogicalChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null) throw new ArgumentNullException("element");

            var children = new List<T>();

            foreach (var obj in LogicalTreeHelper.GetChildren(element))
            {
                var depObj = obj as DependencyObject;
                // Non-dependency logical children such as text are skipped before the type test.
                if (depObj == null) continue;

                // Unlike the visual version, this one also searches under a match, so nested
                // matches are returned too.
                if(depObj is T)
                    children.Add((T)depObj);

                children.AddRange(depObj.GetLogicalChildren<T>());
            }

            return children;
        }

        /// <summary>
        /// Determines if keyboard focus is contained within an element given a starting point.
        /// </summary>
        /// <param name="element">The element to determine if the focus is contained within.</param>
        /// <returns>A bool value indicating if the keyboard focus is within the element specified.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the given <paramref name="element"/> is <c>null</c>. (<c>Nothing</c> in Visual Basic)</exception>
        public static bool ContainsFocus(this DependencyObject element)
        {
            if (element == null) throw new ArgumentNullException("element");

            // these are the focus scopes that are relevant to MDI concept in WPF:
            var mdiContainer = element.GetAncestor<MdiContainer>();

            // An enclosing MdiContainer wins over the Window, so focus is judged at the closest
            // MDI scope.
            if (mdiContainer != null)
                return mdiContainer.IsKeyboardFocusWithin;

            var window = element.GetAncestor<Window>();
            // When there is neither an MDI container nor a Window, the answer is false.
            return window != null && window.IsKeyboardFocusWithin;
        }
    }
}
