// Replaces the Ookii.Dialogs.Wpf package, which no registry serves here: a task dialog shown as
// WPF's MessageBox over its owner, with only the members that Watson calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ookii.Dialogs.Wpf
{
    public enum ButtonType
    {
        Ok
    }

    public enum TaskDialogIcon
    {
        Warning,
        Information
    }

    public class TaskDialogButton
    {
        public TaskDialogButton(ButtonType buttonType)
        {
            ButtonType = buttonType;
        }

        public ButtonType ButtonType { get; }
    }

    public class TaskDialog
    {
        public string WindowTitle { get; set; }

        public string MainInstruction { get; set; }

        public string Content { get; set; }

        public string ExpandedInformation { get; set; }

        public bool ExpandFooterArea { get; set; }

        public bool AllowDialogCancellation { get; set; }

        public bool EnableHyperlinks { get; set; }

        public string Footer { get; set; }

        public TaskDialogIcon? MainIcon { get; set; }

        public List<TaskDialogButton> Buttons { get; } = new List<TaskDialogButton>();

        /// <summary>
        /// Shows the dialog over the owner and returns the button pressed.
        /// </summary>
        public TaskDialogButton ShowDialog(Window owner)
        {
            string text = string.Join("\n\n", new[] { MainInstruction, Content, ExpandedInformation, Footer }.Where(part => !string.IsNullOrEmpty(part)));
            MessageBoxImage image = MainIcon == TaskDialogIcon.Warning ? MessageBoxImage.Warning : MainIcon == TaskDialogIcon.Information ? MessageBoxImage.Information : MessageBoxImage.None;
            MessageBox.Show(owner, text, WindowTitle, MessageBoxButton.OK, image);
            return Buttons.FirstOrDefault(button => button.ButtonType == ButtonType.Ok);
        }
    }
}
