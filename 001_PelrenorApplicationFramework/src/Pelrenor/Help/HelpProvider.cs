/*
 * Attaches help lookup to every WPF FrameworkElement, so the Help command opens a help file chosen
 * by the attached Filename and Keyword properties. The static constructor registers one class-wide
 * binding for ApplicationCommands.Help. CanExecute enables the command only when a filename can be
 * found. Executed finds the filename and keyword from the element that raised the command, then
 * passes both to the IHelpProvider instance. Both lookups walk up the visual tree, and when they
 * reach the Shell window they switch to a downward search for the shallowest user view, so help
 * follows the view that is displayed.
 */
namespace Pelrenor.Help
{
    #region Using Directives
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using Common.Logging;
    using Pelrenor.ApplicationFramework;
    using Pelrenor.ApplicationFramework.Interfaces;
    using Pelrenor.ApplicationFramework.SystemWrapper;
    using Pelrenor.ApplicationFramework.Support;
    using Pelrenor.ApplicationFramework.Views;
    #endregion


    public static class HelpProvider
    {
        static HelpProvider()
        {
            iLog.TraceFormat("** HelpProvider()");
            // A class command binding applies to every instance of FrameworkElement and of derived
            // types, so no element has to declare its own Help binding.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Help, Executed, CanExecute));
        }

        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        private static IHelpProvider _helpProvider = new HelpProviderImp(new HelpWrap(), new AssemblyWrap(), new PathWrap(), new FileWrap());

        /// <summary>
        /// Attached property meant to be set in XAML on a view; GetFilename and SetFilename treat a
        /// null target as empty or as a no-op.
        /// </summary>
        public static readonly DependencyProperty FilenameProperty = DependencyProperty.RegisterAttached("Filename", typeof(string), typeof(HelpProvider));

        public static string GetFilename(DependencyObject dependency)
        {
            if (dependency == null)
                return string.Empty;

            return (string)dependency.GetValue(FilenameProperty);
        }

        public static void SetFilename(DependencyObject dependency, string value)
        {
            if (dependency == null)
                return;

            dependency.SetValue(FilenameProperty, value);
        }

        public static readonly DependencyProperty KeywordProperty = DependencyProperty.RegisterAttached("Keyword", typeof(string), typeof(HelpProvider));

        public static string GetKeyword(DependencyObject dependency)
        {
            if (dependency == null)
                return string.Empty;

            return (string)dependency.GetValue(KeywordProperty);
        }

        public static void SetKeyword(DependencyObject dependency, string value)
        {
            if (dependency == null)
                return;

            dependency.SetValue(KeywordProperty, value);
        }

        /// <summary>
        /// Without a filename the command stays disabled, because CanExecute is left at its default
        /// of false; that also keeps Executed from running without a file.
        /// </summary>
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            FrameworkElement senderAsElement = sender as FrameworkElement;
            if (null != senderAsElement)
            {
                // Check if there is a help filename attached
                string filename = FindFilename(senderAsElement);
                if (!string.IsNullOrEmpty(filename))
                {
                    e.CanExecute = true;
                }
            }
        }

        /// <summary>
        /// Uses OriginalSource, the element where the command started, rather than sender, so the
        /// lookup starts from the innermost element.
        /// </summary>
        private static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject source = e.OriginalSource as DependencyObject;
            if (null != source)
            {
                string keyword = FindKeyword(source);
                string filename = FindFilename(source);
                ShowHelp(filename, keyword);
            }
        }

        /// <summary>
        /// Looked up again on each request, so help follows the view that the shell shows now.
        /// </summary>
        private static UserControl topUserControl = null;
        /// <summary>
        /// Depth of the best user control found so far; int.MaxValue means none yet, so the first
        /// match at any depth is accepted.
        /// </summary>
        private static int topUserControlLevel = int.MaxValue;

        /// <summary>
        /// The static search state is reset before each search, so a result from an earlier request
        /// cannot carry over.
        /// </summary>
        private static DependencyObject GetTopUserControl(DependencyObject sender)
        {
            topUserControl = null;
            topUserControlLevel = int.MaxValue;
            FindTopUserControl(sender, 0);
            return topUserControl;
        }

        /// <summary>
        /// This is a depth-first search that records the first UserControl on each branch, except
        /// the notification, popup and popup-view types. A branch is searched only while its depth
        /// is below the best depth found so far. For example, after a match at depth 3, branches
        /// are still searched at depth 2 but no longer at depth 3. A later match therefore replaces
        /// the earlier one only if it is shallower.
        /// </summary>
        private static void FindTopUserControl(DependencyObject sender, int level)
        {
            level = level + 1;
            if (level < topUserControlLevel)
            {
                int childCount = VisualTreeHelper.GetChildrenCount(sender);
                for (int childIndex = 0; childIndex < childCount; childIndex++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(sender, childIndex);

                    UserControl childAsUserControl = child as UserControl;
                    if (null != childAsUserControl)
                    {
                        Type childType = childAsUserControl.GetType();
                        if (childType != typeof(NotificationPresenterView) &&
                            childType != typeof(NotificationView) &&
                            childType != typeof(PopupView))
                        {
                            topUserControl = childAsUserControl;
                            topUserControlLevel = level;
                            return;
                        }
                    }
                    else
                    {
                        FindTopUserControl(child, level);
                    }
                }
            }
        }

        /// <summary>
        /// The element's own Filename wins; otherwise the search moves to its visual parent.
        /// Reaching the top of the tree returns null. When the element is exactly of type Shell,
        /// the value is read from the top user control instead, and the upward walk stops there
        /// even if that value is empty.
        /// </summary>
        private static string FindFilename(DependencyObject sender)
        {
            iLog.Trace(">> FindFilename()");
            if (sender != null)
            {
                DependencyObject top;

                if (sender.GetType() == typeof(Shell))
                {
                    top = GetTopUserControl(sender);
                    return GetFilename(top);
                }

                string result = GetFilename(sender);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                // An element whose attached value is null or empty is skipped, so a nearer
                // ancestor's value takes effect.
                return FindFilename(VisualTreeHelper.GetParent(sender));
            }

            return null;
        }

        /// <summary>
        /// Follows the same rules as FindFilename, so the keyword comes from the same element or
        /// view that supplied the filename, or from an ancestor of it.
        /// </summary>
        private static string FindKeyword(DependencyObject sender)
        {
            iLog.Trace(">> FindKeyword()");
            if (sender != null)
            {
                DependencyObject top;

                if (sender.GetType() == typeof(Shell))
                {
                    top = GetTopUserControl(sender);
                    return GetKeyword(top);
                }

                string result = GetKeyword(sender);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return FindKeyword(VisualTreeHelper.GetParent(sender));
            }

            return null;
        }

        /// <summary>
        /// Helper method to show help.
        /// </summary>
        /// <param name="fileName">compiled html, chtml, filename</param>
        /// <param name="keyword">the keyword to show</param>
        public static void ShowHelp(string fileName, string keyword)
        {
            iLog.Trace(">> ShowHelp()");
            iLog.TraceFormat("fileName=[{0}], keyword=[{1}]", fileName, keyword);
            // The keyword may be null when no element on the path sets it; the file name and
            // keyword are passed on unchanged.
            _helpProvider.ShowHelp(fileName, keyword);
            iLog.Trace("<< ShowHelp()");
        }
    }
}
