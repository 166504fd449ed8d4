using System;
using System.Windows.Forms;

namespace Elvitra.WinControls
{

    public class adLineIdTxt : System.Windows.Forms.RichTextBox
    {
        private SendMessage _SendMessage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// 設計工具支援所需的方法 - 不要使用程式碼編輯器修改 
        /// 這個方法的內容。 
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        public event SendMessage SendMessageEvent
        {
            add { _SendMessage += value; }
            remove { _SendMessage -= value; }
        }

        public adLineIdTxt()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Vertical scroll messages go to subscribers before this box scrolls itself, so a paired
        /// line-number box can replay the same action.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)ApiVariableEnum.WM_VSCROLL)
            {
                if (_SendMessage != null)
                    _SendMessage(m);
            }
            base.WndProc(ref m);
        }

        public void Scroll(Message poMsg)
        {
            // The message is retargeted at this control's handle but keeps its scroll code, so the
            // same scroll action applies here; the base class handles it, so it is not raised again.
            poMsg.HWnd = this.Handle;
            base.WndProc(ref poMsg);
        }

        public void NewLineNo(string pcLineNo)
        {
            this.AppendText(pcLineNo + "\r\n");
        }

    }
}
