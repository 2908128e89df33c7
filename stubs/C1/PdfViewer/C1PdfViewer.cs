// Stand-in for the ComponentOne WPF PDF viewer (C1.WPF.PdfViewer.C1PdfViewer), a PDF renderer that
// is not rebuilt here: a plain WPF control that holds the loaded document's bytes, shows their
// size and offers a Save button bound to SaveCommand. It does not draw the pages.
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Holds a PDF document and offers its save command.
    /// </summary>
    public class C1PdfViewer : ContentControl
    {
        private readonly Button saveButton = new Button { Content = "Save", Margin = new System.Windows.Thickness(4) };
        private byte[] document;
        private readonly TextBlock documentText = new TextBlock { Margin = new System.Windows.Thickness(4) };

        /// <summary>
        /// Creates an empty viewer.
        /// </summary>
        public C1PdfViewer()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(this.saveButton);
            panel.Children.Add(this.documentText);
            this.Content = panel;
        }

        /// <summary>
        /// Gets or sets the command the Save button runs.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return this.saveButton.Command; }
            set { this.saveButton.Command = value; }
        }

        /// <summary>
        /// Reads the document from the stream's current position to its end.
        /// </summary>
        public void LoadDocument(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            this.document = copy.ToArray();
            this.documentText.Text = "PDF document, " + this.document.Length + " bytes";
        }
    }
}
