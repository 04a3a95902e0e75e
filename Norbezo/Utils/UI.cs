using System;
using System.Windows;
using System.Windows.Media;

namespace Norbezo.Utils
{
    public static class UI
    {
        public static T GetChildOfType<T>(DependencyObject element) where T : DependencyObject
        {
            return GetChildOfType(element, typeof(T)) as T;
        }

        /// <summary>
        /// Depth-first search of the visual tree below element for the first element of the given
        /// type; null when there is none or element is null.
        /// </summary>
        public static DependencyObject GetChildOfType(DependencyObject element, Type type)
        {
            if (element == null)
            {
                return null;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                var result = type.IsInstanceOfType(child) ? child : GetChildOfType(child, type);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
