using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Launcherv1.Classes
{
    /// <summary>
    /// Cursors, hover glow and hover images shared by the windows.
    /// </summary>
    public static class UI
    {
        public static void assignCursorLoading(Window w)
        {
            w.Cursor = Cursors.Wait;
        }

        public static void assignCursorHand(Window w)
        {
            w.Cursor = Cursors.Hand;
        }

        public static void assignCursorDefault(Window w)
        {
            w.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Gives the element a glow: a drop shadow with no offset.
        /// </summary>
        public static UIElement setDropDownShadow(object sender)
        {
            UIElement element = (UIElement)sender;
            element.Effect = new DropShadowEffect { Color = Colors.White, ShadowDepth = 0, BlurRadius = 15 };
            return element;
        }

        /// <summary>
        /// The hover image of the big launch buttons.
        /// </summary>
        public static Uri ChangeButtonHover()
        {
            return ChangeButtonHover("/Resources/button-big-hover.png");
        }

        public static Uri ChangeButtonHover(string path)
        {
            return new Uri("pack://application:,,," + path);
        }
    }
}
