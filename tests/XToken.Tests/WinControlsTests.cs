/*
 * Tests adScrollRichTextBox: the line numbers it writes to its LineId gutter, with or without
 * AutoLineId, and how it passes scrolls on through SendMessageEvent and Scroll. Each box is made
 * directly and disposed by using. The last test hosts a box in a shown form and passes if
 * scrolling to the end throws nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elvitra.WinControls;
using Xunit;

namespace XToken.Tests
{
    public class WinControlsTests
    {
        [Fact]
        public void SetValueNumbersTheGutter()
        {
            using (adScrollRichTextBox box = new adScrollRichTextBox())
            {
                box.SetValue("a\nb\nc");
                // After the carriage returns and the trailing newline are removed, "a\nb\nc" gives
                // the numbers 1 to 3.
                Assert.Equal(new[] { "1", "2", "3" }, box.LineId.Text.Replace("\r", "").TrimEnd().Split('\n'));
                box.SetValue("");
                Assert.Equal("", box.LineId.Text);
            }
        }

        [Fact]
        public void NewLineWritesTheGivenNumbersWhenAutoLineIdIsOff()
        {
            using (adScrollRichTextBox box = new adScrollRichTextBox())
            {
                // With AutoLineId off, NewLine takes the gutter text from its first argument, and
                // Lines ends in "" because each NewLine ends its line.
                box.AutoLineId = false;
                box.SetValue("");
                box.NewLine("10", "a", Color.Black);
                box.NewLine("20", "b", Color.Red);
                Assert.Equal(new[] { "a", "b", "" }, box.Lines);
                Assert.Equal(new[] { "10", "20" }, box.LineId.Text.Replace("\r", "").TrimEnd().Split('\n'));
            }
        }

        [Fact]
        public void TwoBoxesThatFollowEachOtherDoNotHandAScrollBackAgain()
        {
            using (adScrollRichTextBox a = new adScrollRichTextBox())
            using (adScrollRichTextBox b = new adScrollRichTextBox())
            {
                // Each box forwards to the other, which would loop if Scroll raised
                // SendMessageEvent again; heard counts what b raises.
                a.SendMessageEvent += b.Scroll;
                b.SendMessageEvent += a.Scroll;
                int heard = 0;
                b.SendMessageEvent += m => heard++;
                // A scroll handed to a box is its own, not one to pass on again.
                a.Scroll(Message.Create(IntPtr.Zero, (int)ApiVariableEnum.WM_VSCROLL, IntPtr.Zero, IntPtr.Zero));
                Assert.Equal(0, heard);
            }
        }

        [Fact]
        public void AShownBoxScrollsToItsEnd()
        {
            using (Form form = new Form())
            {
                adScrollRichTextBox box = new adScrollRichTextBox();
                box.Dock = DockStyle.Fill;
                form.Controls.Add(box);
                form.Show();
                // Joining 200 null strings gives 199 newlines, which is 200 empty lines.
                box.SetValue(string.Join("\n", new string[200]));
                box.SelectionStart = box.TextLength;
                box.ScrollToCaret();
                Application.DoEvents();
                form.Close();
            }
        }
    }
}
