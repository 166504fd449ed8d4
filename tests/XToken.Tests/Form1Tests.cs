/*
 * Drives Form1 through its controls, found by their designer names, much as a user would. Convert
 * picks the source, then the output, fills the source box, clicks convert and reads the result
 * box. The order matters: picking a source rebuilds the output list, so an output picked earlier
 * would be lost. Each test shows the form first, because PerformClick has no effect on a control
 * that cannot be selected.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace XToken.Tests
{
    public class Form1Tests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too and takes the first match; a missing name makes the
            // index fail.
            return (T)form.Controls.Find(name, true)[0];
        }

        static string Convert(Form1 form, string source, string output, string text)
        {
            Find<ComboBox>(form, "cbSource").SelectedItem = source;
            Find<ComboBox>(form, "cbOutput").SelectedItem = output;
            Find<RichTextBox>(form, "txtSource").Text = text;
            Find<Button>(form, "btnConvert").PerformClick();
            return Find<RichTextBox>(form, "txtResult").Text;
        }

        [Fact]
        public void ConvertsSQLToAnASPXPage()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                // Before any conversion, the result box holds the welcome text set by the
                // constructor.
                Assert.StartsWith("明远工作室出品", Find<RichTextBox>(form, "txtResult").Text);
                string page = Convert(form, "SQL", "ASPX", SQLTests.Games);
                Assert.Contains("<%@ Page Language=\"C#\" AutoEventWireup=\"true\" %>", page);
                Assert.Contains("<input type=\"text\" id=\"cGamename\" name=\"cGamename\"", page);
                // Changing the pair shows its note.
                Find<ComboBox>(form, "cbOutput").SelectedItem = "VB.NET";
                Assert.Contains("功能：SQL -> VB.NET", Find<RichTextBox>(form, "txtResult").Text);
            }
        }

        [Fact]
        public void DrawsTheFlowChartOfAFortranSubroutine()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                // FORTRAN77 with UML goes to Chart rather than to the translator.
                Convert(form, "FORTRAN77", "UML", FortranTests.ASum);
                Bitmap chart = (Bitmap)Find<PictureBox>(form, "picChart").Image;
                bool loop = false, test = false;
                // Every node is centred on the middle column, so scanning that column alone finds
                // the LOOP and IF fill colours.
                for (int y = 0; y < chart.Height; y++)
                {
                    int argb = chart.GetPixel(chart.Width / 2, y).ToArgb();
                    loop |= argb == Color.FromArgb(200, 200, 240).ToArgb();
                    test |= argb == Color.FromArgb(240, 200, 200).ToArgb();
                }
                Assert.True(loop && test);
                // Eleven statements, each at least 60 pixels high and 50 apart.
                Assert.True(chart.Height > 11 * 110);
            }
        }
    }
}
