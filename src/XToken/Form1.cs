/*
 * Runs the converter's main window. Choosing a source fills the output list from Outputs, and
 * choosing an output shows XHelper's note for that pair. The convert button either sends the
 * source text through Transfer into txtResult or, for UML, draws a chart with Chart and lays it
 * over the result box. Transfer checks the source first and the output second, so the source alone
 * decides which converter runs. Chart passes the text through Tokener with both deletion flags on,
 * makes one node per remaining line and links each node below the one before it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elvitra.PrileRa;
using Elvitra.Transfer;
using Elvitra.Transfer.Fortran;

namespace XToken
{
    /// <summary>
    /// 主窗口：选择源格式与目标格式，转换源文本框的内容到结果文本框。
    /// </summary>
    public partial class Form1 : Form
    {
        // 文本输出为程序代码的各种语言
        static readonly string[] CodeOutputs = { "JAVASCRIPT", "ASP", "PHP", "JSP", "PERL", "VB.NET", "C#", "ASPX", "FUNCTION", "SWS" };
        // 可由Tokener整理并绘制流程图的语言
        static readonly string[] Languages = { "FORTRAN", "C#", "C", "JAVA", "JAVASCRIPT", "PASCAL", "ASP", "VB" };

        public Form1()
        {
            // InitializeComponent creates every control used below, so it must run before the
            // scroll hookup and the item lists.
            InitializeComponent();
            // 源文本框滚动时，结果文本框随之滚动
            txtSource.SendMessageEvent += txtResult.Scroll;
            // FORTRAN77 is a fixed source separate from the Tokener language FORTRAN: it is sent
            // to Fortran77_C, while FORTRAN goes to Tokener.
            cbSource.Items.AddRange(new object[] { "TEXT", "HTML", "OFFICE", "SQL", "FORTRAN77" });
            cbSource.Items.AddRange(Languages);
            // Setting the index raises cbSource's handler, which selects the first output and so
            // raises cbOutput's handler and writes a note into txtResult; the next line then
            // replaces that note with the welcome text.
            cbSource.SelectedIndex = 0;
            txtResult.SetValue(XHelper.Welcome());
        }

        /// <summary>
        /// 源格式可以转换的目标格式
        /// </summary>
        static string[] Outputs(string psrc)
        {
            // TEXT offers the ten code outputs plus six more, sixteen in all; HTML offers eleven.
            switch (psrc)
            {
                case "TEXT": return CodeOutputs.Concat(new string[] { "HTML", "TABLE", "MD5", "BASE64", "TEXT", "PINYIN" }).ToArray();
                case "HTML": return CodeOutputs.Concat(new string[] { "HTML" }).ToArray();
                case "OFFICE": return new string[] { "TEXT", "HTML" };
                case "SQL": return new string[] { "C#", "ASPX", "VB.NET" };
                // Every Tokener language and FORTRAN77 fall here. For FORTRAN77, C# goes to
                // Fortran77_C in Transfer, while UML goes through Tokener in Chart like the other
                // languages.
                default: return new string[] { "C#", "UML" };
            }
        }

        private void cbSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing resets the selection to -1, so setting index 0 always raises cbOutput's
            // handler and refreshes the note, even when the new first output matches the old one.
            cbOutput.Items.Clear();
            cbOutput.Items.AddRange(Outputs(cbSource.Text));
            cbOutput.SelectedIndex = 0;
        }

        private void cbOutput_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Hides a chart left from an earlier UML run, so the note in txtResult can be seen.
            pnlChart.Visible = false;
            txtResult.SetValue(XHelper.Memo(cbSource.Text, cbOutput.Text));
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // A cancelled dialog leaves the source box unchanged.
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // Office2Text与Office2Html读取的是文件名
                if (cbSource.Text == "OFFICE") txtSource.SetValue(dlg.FileName);
                else txtSource.SetValue(File.ReadAllText(dlg.FileName));
            }
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // Only the default branch of Outputs offers UML, so only Tokener languages and
            // FORTRAN77 reach this branch.
            if (cbOutput.Text == "UML")
            {
                picChart.Image = Chart(cbSource.Text, txtSource.Text);
                pnlChart.Visible = true;
                // pnlChart and txtResult both fill Panel2, so bringing the chart to the front
                // covers the text; hiding the chart shows the text again.
                pnlChart.BringToFront();
                return;
            }
            pnlChart.Visible = false;
            txtResult.SetValue(Transfer(cbSource.Text, cbOutput.Text, txtSource.Text));
        }

        /// <summary>
        /// 按源格式与目标格式转换文本
        /// </summary>
        string Transfer(string psrc, string pout, string text)
        {
            bool delSpace = ckDelSpace.Checked;
            // For OFFICE the text is a file name put there by btnOpen_Click, so it is trimmed of
            // surrounding whitespace before use.
            if (psrc == "OFFICE")
            {
                if (pout == "TEXT") return TextTransfer.Office2Text(text.Trim());
                return TextTransfer.Office2Html(text.Trim());
            }
            if (psrc == "SQL")
            {
                // C# builds an entity class with SQLEntity; ASPX and VB.NET share one SQLPage run
                // and pick a rendering afterwards.
                if (pout == "C#")
                {
                    SQLEntity entity = new SQLEntity();
                    entity.Execute(text);
                    return entity.ToString();
                }
                SQLPage page = new SQLPage();
                page.Execute(text);
                if (pout == "ASPX") return page.ToString();
                return page.ToVB();
            }
            // The output choice and both check boxes are ignored here; 1000 is the line limit, and
            // a program longer than the limit comes back as an error message.
            if (psrc == "FORTRAN77") return new Fortran77_C().Execute(1000, text);
            // HTML shares the text switch, so any code output treats HTML markup just as it treats
            // plain text.
            if (psrc == "TEXT" || psrc == "HTML")
            {
                switch (pout)
                {
                    case "JAVASCRIPT": return TextTransfer.Text2Javascript(delSpace, text);
                    case "ASP": return TextTransfer.Text2ASP(delSpace, text);
                    case "PHP": return TextTransfer.Text2PHP(delSpace, text);
                    case "JSP": return TextTransfer.Text2JSP(delSpace, text);
                    case "PERL": return TextTransfer.Text2Perl(delSpace, text);
                    case "VB.NET": return TextTransfer.Text2VBNET(delSpace, text);
                    case "C#": return TextTransfer.Text2CSharp(delSpace, text);
                    case "ASPX": return TextTransfer.Text2ASPX(delSpace, text);
                    case "FUNCTION": return TextTransfer.Text2Function(delSpace, text);
                    case "SWS": return TextTransfer.Text2SWS(delSpace, text);
                    case "TABLE": return TextTransfer.Text2Table(delSpace, text);
                    case "MD5": return TextTransfer.Text2MD5(text);
                    case "BASE64": return TextTransfer.Text2BASE64(text);
                    case "TEXT": return TextTransfer.Text2Text(text);
                    // The result has two lines: the full reading first, then the first letters.
                    case "PINYIN": return Pinyin.Convert(text) + Environment.NewLine + Pinyin.FirstLetter(text);
                }
                // This is reached for output HTML: HTML input is reworked by Html2Html, and plain
                // text is turned into HTML by Text2Html.
                if (psrc == "HTML") return TextTransfer.Html2Html(delSpace, text);
                return TextTransfer.Text2Html(delSpace, text);
            }
            // Every remaining source is a Tokener language, and the output is not read here, so
            // the tidied code comes out whatever output other than UML is chosen.
            Tokener tokener = new Tokener();
            tokener.LanguageName = psrc;
            return tokener.Execute(text, delSpace, ckDelMarks.Checked);
        }

        /// <summary>
        /// 绘制程序的流程图：每个语句行一个节点，自上而下依次连接
        /// </summary>
        static Bitmap Chart(string psrc, string text)
        {
            // Nodes hang from the centre line, so the first node's top sits at x = 200, y = 20.
            const int width = 400;
            Tokener tokener = new Tokener();
            tokener.LanguageName = psrc;
            ArrayList nodes = new ArrayList();
            ArrayList links = new ArrayList();
            FlowNode prev = null;
            // Splitting on '\n' leaves any '\r' at line ends; the Trim below removes it.
            foreach (string l in tokener.Execute(text, true, true).Split('\n'))
            {
                string line = l.Trim();
                if (line == "" || line.StartsWith("//")) continue;
                string word = line.Split(' ')[0];
                // 跳过语句标号
                if (word.Trim("0123456789".ToCharArray()) == "")
                {
                    line = line.Substring(word.Length).Trim();
                    if (line == "") continue;
                    word = line.Split(' ')[0];
                }
                FlowNode node = new FlowNode();
                node.Type = NodeType(word.ToUpper());
                // Only the first node gets a position here; each later node is given its
                // predecessor as Parent instead.
                if (prev == null) node.Top = new PointF(width / 2, 20);
                else node.Parent = prev;
                node.Text = line;
                nodes.Add(node);
                if (prev != null)
                {
                    FlowLink link = new FlowLink();
                    link.Start = prev;
                    link.From = PositionIndex.BOTTOM;
                    link.End = node;
                    link.To = PositionIndex.TOP;
                    links.Add(link);
                }
                prev = node;
            }
            // With no nodes the bitmap is 100 high; otherwise it ends 40 below the last node's
            // bottom edge.
            int height = prev == null ? 100 : (int)prev.Top.Y + prev.Boundary.Height + 40;
            return FlowChart.Execute(width, height, nodes, links);
        }

        /// <summary>
        /// Maps the upper-cased first word to a shape name, matching whole words only, so "IF("
        /// written without a space is drawn as ASSIGN. GOTO counts as SWITCH, and anything
        /// unlisted, such as ELSE, CONTINUE or an assignment, is drawn as ASSIGN.
        /// </summary>
        static string NodeType(string word)
        {
            switch (word)
            {
                case "IF": return "IF";
                case "DO": case "FOR": case "WHILE": return "LOOP";
                case "GOTO": case "SWITCH": case "SELECT": return "SWITCH";
                case "WRITE": case "PRINT": return "OUTPUT";
                case "RETURN": case "STOP": case "END": return "STOP";
                default: return "ASSIGN";
            }
        }
    }
}
