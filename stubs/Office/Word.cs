// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word), which needs Word
// itself and COM. Only what TextTransfer calls is declared: a document is opened as a plain text
// file, one paragraph per line.
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveOptions
    {
        wdPromptToSaveChanges = -2
    }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class ApplicationClass : _Application
    {
        /// <summary>
        /// Only stored in this stub, while in Word it shows or hides the application window.
        /// </summary>
        public bool Visible { get; set; }

        public Documents Documents { get; } = new Documents();

        /// <summary>
        /// An empty body in this stub, while Word closes the application here.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { }
    }

    public class Documents
    {
        /// <summary>
        /// Every argument but FileName is ignored in this stub, while Word applies options such as
        /// ReadOnly.
        /// </summary>
        public _Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog,
            ref object XMLTransform)
        {
            return new _Document(File.ReadAllLines((string)FileName));
        }
    }

    public class _Document
    {
        public Paragraphs Paragraphs { get; }

        public _Document(string[] lines)
        {
            Paragraphs = new Paragraphs(lines);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { }
    }

    public class Paragraphs
    {
        private readonly string[] _lines;

        public Paragraphs(string[] lines)
        {
            _lines = lines;
        }

        public int Count { get { return _lines.Length; } }

        /// <summary>1-based, as in Word.</summary>
        public Paragraph this[int Index] { get { return new Paragraph(_lines[Index - 1]); } }
    }

    public class Paragraph
    {
        public Range Range { get; }

        public Paragraph(string text)
        {
            // Word ends each paragraph's text with a carriage return.
            Range = new Range { Text = text + "\r" };
        }
    }

    public class Range
    {
        public string Text { get; set; }
    }
}
