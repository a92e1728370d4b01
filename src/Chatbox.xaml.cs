/*
 * Shows the support chat page: once the window has loaded, its browser control navigates to one
 * fixed chat address.
 */
using System;
using System.Windows;

namespace Launcherv1
{
    /// <summary>
    /// Shows the support chat page.
    /// </summary>
    public partial class Chatbox : Window
    {
        public Chatbox()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            wbrChat.Navigate(new Uri("http://jalnorel-info.example/chat/"));
        }
    }
}
