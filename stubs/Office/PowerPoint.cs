// Stand-in for Microsoft PowerPoint's interop assembly (Microsoft.Office.Interop.PowerPoint),
// which needs PowerPoint itself and COM. Only what TextTransfer calls is declared: a presentation
// is opened as a plain text file, one slide per block of lines between blank lines, one text
// shape per line.
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Application
    {
        Presentations Presentations { get; }
        void Quit();
    }

    public class ApplicationClass : Application
    {
        public Presentations Presentations { get; } = new Presentations();

        public void Quit() { }
    }

    public class Presentations
    {
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            List<Slide> slides = new List<Slide>();
            Slide slide = null;
            foreach (string line in File.ReadAllLines(FileName))
            {
                if (line.Trim() == "")
                {
                    slide = null;
                    continue;
                }
                if (slide == null)
                {
                    slide = new Slide();
                    slides.Add(slide);
                }
                slide.Shapes.Add(new Shape(line));
            }
            return new Presentation(slides);
        }
    }

    public class Presentation
    {
        /// <summary>
        /// A list indexed from 0 in this stub, as is each slide's Shapes, unlike PowerPoint's
        /// collections, which are indexed from 1.
        /// </summary>
        public List<Slide> Slides { get; }

        public Presentation(List<Slide> slides)
        {
            Slides = slides;
        }

        public void Close() { }
    }

    public class Slide
    {
        public List<Shape> Shapes { get; } = new List<Shape>();
    }

    public class Shape
    {
        public Shape(string text)
        {
            TextFrame = new TextFrame { TextRange = new TextRange { Text = text } };
        }

        /// <summary>
        /// Always true in this stub, while PowerPoint gives false for shapes such as pictures.
        /// </summary>
        public MsoTriState HasTextFrame { get { return MsoTriState.msoTrue; } }

        public TextFrame TextFrame { get; }
    }

    public class TextFrame
    {
        public MsoTriState HasText { get { return TextRange.Text == "" ? MsoTriState.msoFalse : MsoTriState.msoTrue; } }

        public TextRange TextRange { get; set; }
    }

    public class TextRange
    {
        public string Text { get; set; }
    }
}
