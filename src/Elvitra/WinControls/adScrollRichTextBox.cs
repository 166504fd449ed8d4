/*
 * A RichTextBox that docks a read-only line-number gutter on its left and keeps that gutter in
 * step with its own text and vertical scrolling. Each text change rebuilds the gutter numbering
 * while AutoLineId is on. NewLine appends one formatted line, and SetValue replaces all text and
 * renumbers. When the vertical scroll position changes, a thumb-position WM_VSCROLL is posted to
 * the gutter. Scroll, wheel, EM_SCROLL and BM_CLICK messages are raised to SendMessageEvent
 * listeners, and Scroll lets another box feed such messages back into this one.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Elvitra.WinControls {
    /// <summary>
    /// 具有行键在左边的RichTextBox
    /// </summary>
    public class adScrollRichTextBox : RichTextBox {
        [DllImport("user32.dll")]
        private static extern int GetScrollPos(IntPtr hWnd , int nBar);

        [DllImport("user32.dll")]
        private static extern bool PostMessageA(IntPtr hwnd , int wMsg , int wParam , int lParam);

        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        private const int WM_MOUSEWHEEL = 0x20A;
        private const int WM_COMMAND = 0x111;
        private const int WM_USER = 0x400;
        private const int SBS_HORZ = 0;
        private const int SBS_VERT = 1;
        private const int SB_THUMBPOSITION = 4;

        private SendMessage _SendMessage;

        private adLineIdTxt _LineId;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // adScrollRichTextBox
            // 
            this.ResumeLayout(false);

        }
        #endregion

        public event SendMessage SendMessageEvent {
            add { _SendMessage += value; }
            remove { _SendMessage -= value; }
        }
        
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Sets both the gutter width and the text indent. The gutter width is applied only in
        /// InitializeLineId, so changing this after construction moves the text indent but does not
        /// resize the gutter.
        /// </summary>
        public int PaddingLeft = 40;

        bool _AutoLineId = true;
        /// <summary>
        /// 是否自动标记行号，当文本内容有改动时，行号序列会自动改动
        /// </summary>
        public bool AutoLineId {
            get { return _AutoLineId; }
            set { _AutoLineId = value; }
        }

        public adLineIdTxt LineId {
            get { return _LineId; }
        }

        bool _IsChecked = false;
        /// <summary>
        /// 是否文本有校正过
        /// </summary>
        public bool IsChecked {
            get { return _IsChecked; }
            set { _IsChecked = value; }
        }

        public adScrollRichTextBox()
            : base() {
            InitializeComponent();
            // Runs after InitializeComponent, so the gutter is created and added once the box
            // itself is set up.
            InitializeLineId();
        }

        private void InitializeLineId() {
            _LineId = new adLineIdTxt();
            _LineId.Name = "LineId";
            _LineId.Text = "1";
            _LineId.Width = PaddingLeft;
            _LineId.Dock = System.Windows.Forms.DockStyle.Left;
            // The font is copied only at construction, so gutter numbers share the box's line
            // height only while the box font is left unchanged.
            _LineId.Font = this.Font;
            _LineId.ForeColor = Color.Gray;
            _LineId.ReadOnly = true;
            _LineId.BackColor = Color.LightGray;
            _LineId.TabStop = false;

            // Indents the text by the gutter width so the first characters are not hidden under
            // the docked gutter.
            SelectionIndent = PaddingLeft;

            _LineId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _LineId.ScrollBars = RichTextBoxScrollBars.None;
            _LineId.Cursor = Cursors.Arrow;

            // Added as a child control, so the gutter is docked inside this box's client area
            // rather than beside it on the parent.
            this.Controls.Add(_LineId);
        }

        protected override void WndProc(ref Message m) {
            // Scroll, wheel, EM_SCROLL and BM_CLICK messages go to listeners before this box
            // handles them.
            if (m.Msg == adScrollRichTextBox.WM_HSCROLL
                || m.Msg == adScrollRichTextBox.WM_VSCROLL || m.Msg == adScrollRichTextBox.WM_MOUSEWHEEL || m.Msg == (int)ApiVariableEnum.EM_SCROLL || m.Msg == (int)ApiVariableEnum.BM_CLICK) {
                if (_SendMessage != null) _SendMessage(m);
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// 将滚动消息交给本文本框处理
        /// </summary>
        /// <param name="poMsg">Message消息</param>
        public void Scroll(Message poMsg) {
            // The message is readdressed to this box and handled by the base class, so it is not
            // raised again to this box's own listeners; two boxes may follow each other.
            poMsg.HWnd = this.Handle;
            base.WndProc(ref poMsg);
        }


        /// <summary>
        /// Only vertical scroll messages reach the gutter; all other messages are ignored here.
        /// </summary>
        public void LineIdScroll(Message poMsg) {
            if (poMsg.Msg == WM_VSCROLL) {
                _LineId.Scroll(poMsg);
            }

        }

        public void NewLine(string pcLineNo, string pcLine, Color poLineColor) {
            NewLine(pcLineNo, pcLine, poLineColor, Color.White);
        }

        public void NewLine(string pcLineNo, string pcLine, Color poLineColor, Color poBackColor) {
            SelectionIndent = PaddingLeft;
            SelectionColor = poLineColor;
            SelectionBackColor = poBackColor;

            // The indent and colours are set on the selection first, so the appended line takes
            // them.
            AppendText(pcLine + "\r\n");
            // With AutoLineId on, OnTextChanged has numbered the gutter already.
            if (!_AutoLineId) _LineId.NewLineNo(pcLineNo);
        }

        public void SetValue(string pcAllLine) {
            SelectionIndent = PaddingLeft;

            // Assigning Text already triggers OnTextChanged. The explicit renumbering that follows
            // numbers the gutter even when AutoLineId is off. For example, "a\r\nb" gives two
            // Lines, so the gutter shows 1 and 2.
            Text = pcAllLine;
            _LineId.Clear();
            string[] lcLine = Lines;
            for (int i = 1; i <= lcLine.Length; i++) {
                _LineId.NewLineNo(i.ToString());
            }
        }

        protected override void OnSizeChanged(EventArgs e) {
            // Every resize lowers the gutter's Top by one pixel before the base handler runs.
            _LineId.Top -= 1;
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// 行号读需要设置，当文本框内容发生改变时会更新行号
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e) {
            // The whole gutter is rebuilt on each change, one entry per line. Empty text has no
            // Lines, so the gutter is left empty.
            if (_AutoLineId) {
                _LineId.Clear();
                string[] lcLine = Lines;
                for (int i = 0; i < lcLine.Length; i++) {
                    _LineId.NewLineNo((i + 1).ToString());
                }
            }
            //设置缩进
            SelectionIndent = PaddingLeft;
            // The hanging indent keeps wrapped continuation lines to the right of the gutter as
            // well.
            SelectionHangingIndent = PaddingLeft;

            base.OnTextChanged(e);
        }

        private void ChangeColor(string text, Color color) {
            int sp = 0;

            while (-1 + text.Length - 1 != (sp = text.Length - 1 + Find(text, sp, -1, RichTextBoxFinds.WholeWord))) {
                SelectionColor = color;
            }
        }

        protected override void OnVScroll(EventArgs e) {
            VerticalScrollNew(this, _LineId);
            base.OnVScroll(e);
        }

        /// <summary>
        /// Holds the last vertical position sent to the gutter, so a position that has not changed
        /// is not posted again.
        /// </summary>
        private int _VPrePosition = 0;
        private void VerticalScrollNew(RichTextBox sender, RichTextBox receiver) {

            int y = GetScrollPos(sender.Handle, SBS_VERT);

            if (y != _VPrePosition) {
                _VPrePosition = y;
                // wParam carries SB_THUMBPOSITION in its low word and the position in its high
                // word. For y = 3 this gives 4 + 0x30000 = 0x30004. PostMessage queues the
                // message, so the gutter scrolls after this handler returns.
                PostMessageA(receiver.Handle, WM_VSCROLL, SB_THUMBPOSITION + 0x10000 * y, 0);
            }

        }

    }
}
