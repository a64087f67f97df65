/*
 * Builds the dialog's whole layout in code: a bold line repeating the title, the message with
 * wrapping, and a button whose Click closes the window. The window sizes itself to this content
 * and cannot be resized.
 */
using System.Windows;
using System.Windows.Controls;

namespace Plugin.Sdk.Wpf.Dialogs
{
    /// <summary>
    /// Modal message with a title, a text and one button that closes it.
    /// </summary>
    public class NotificationDialog : Window
    {
        public NotificationDialog(string title, string message, string buttonText)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;

            var button = new Button { Content = buttonText, Margin = new Thickness(16), Padding = new Thickness(16, 4, 16, 4) };
            // Closing without setting DialogResult makes ShowDialog return false.
            button.Click += (sender, args) => Close();

            // MinWidth keeps a short message from producing a narrow window, since SizeToContent
            // would otherwise shrink the window to the text.
            Content = new StackPanel
            {
                MinWidth = 320,
                Children =
                {
                    new TextBlock { Text = title, FontWeight = FontWeights.Bold, Margin = new Thickness(16, 16, 16, 8) },
                    new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(16, 0, 16, 0) },
                    button,
                },
            };
        }
    }
}
