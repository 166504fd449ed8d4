/*
 * Lays out flowchart nodes: each FlowNode sizes its box from its Text and is placed below a Parent
 * or right of a Brother by moving its Top point. Boundary is relative to Top, with X from -w/2 and
 * Y from 0, while HotPoints and Center are absolute and are computed from Top only when Text is
 * set. Type and placement should therefore come before Text. Brother also reads this node's own
 * width, which stays 1 until Text is set.
 */
using System;
using System.Text;
using System.Drawing;

namespace Elvitra.Transfer {
    public class FlowBlock {
        public Rectangle Boundary;
        public void Expand(Rectangle boundary) {
            // Widens the block by the incoming width plus a 30-unit gap; X, Y and Height stay
            // unchanged.
            Boundary.Width += boundary.Width + 30;
        }
    }

    public class FlowLink {
        public FlowNode Start;
        public PositionIndex From;
        public FlowNode End;
        public PositionIndex To;
    }

    public class FlowNode {
        public FlowNode _Parent; // 父节点
        public FlowNode _Brother; // 兄弟节点
        public FlowBlock _Block;

        public PointF Center; // 中心坐标
        public PointF Top;    // 上节点坐标
        public Rectangle Boundary; // 节点边界
        public PointF[] HotPoints; // 4个连接点
        

        private int _FontWidth = 6; // 字符宽度
        private int _LineHeight = 14;  // 字行高度

        private string _Type = ""; // 类型
        private string _Text = ""; // 内容

        public FlowNode() {
            _Parent = null;
            _Brother = null;
            HotPoints = new PointF[4];
            Center = new PointF(0, 0);
            Top = new PointF(0, 0);
            Boundary = new Rectangle(0, 0, 1, 1);
        }

        public FlowNode Parent {
            get { return _Parent; }
            set {
                _Parent = value;
                Top.X = value.Top.X;
                // Places the node 50 units below the parent's bottom; value must not be null,
                // since its Top and Boundary are read.
                Top.Y = value.Top.Y + value.Boundary.Height + 50;
            }
        }

        public FlowNode Brother {
            get { return _Brother; }
            set {
                _Brother = value;
                // For example, a brother at Top.X 100 with width 120 and an own width of 120 give
                // Top.X = 100 + 120 + 60 + 60 = 340, on the same Y.
                Top.X = value.Top.X + value.Boundary.Width + 60 + Boundary.Width / 2;
                Top.Y = value.Top.Y;
            }
        }

        public string Type {
            get { return _Type; }
            set { _Type = value; }
        }

        public string Text {
            get { return _Text; }
            set {
                _Text = value;
                // 计算文字的宽高，计算外形边界
                int w = 0, h = 0;
                StringBuilder text = new StringBuilder();

                string[] lines = _Text.Split('\n');
                foreach (string str in lines) {
                    if (str.Trim() == "") continue;
                    h += _LineHeight;
                    // CJK ideographs and '@' count as two character widths and everything else as
                    // one, at 6 units each.
                    int count1 = PureChinese(str).Length;
                    int count2 = str.Length - count1;
                    int count = count2 + count1 * 2;
                    if (count * _FontWidth > w) w = count * _FontWidth;
                    
                    // Lines of multi-line text are cut to about 30 width units, while a single
                    // line is kept whole; blank lines are dropped and each kept line ends with a
                    // newline.
                    if(lines.Length > 1)
                        text.AppendLine(Trunc(str,30));
                    else
                        text.AppendLine(str);
                }
                _Text = text.ToString();
                // Example: a single line "abc" of Type "IF" at Top (0,0). Its w of 18 rises to
                // 100, then 120, then 140, and its h of 14 rises to 40, then 60. The hot points
                // become (0,0), (0,60), (-70,30) and (70,30), in top, bottom, left, right order.
                // Both w and h stay even, so halving loses nothing.
                if (w > 200) w = 200;
                if (w < 100) w = 100;
                if (h < 40) h = 40;
                w += 20;
                if (_Type == "IF") w += 20;
                h += 20;
                PointF p1 = new PointF(Top.X, Top.Y);
                PointF p2 = new PointF(Top.X, Top.Y + h);
                PointF p3 = new PointF(Top.X - w / 2, Top.Y + h / 2);
                PointF p4 = new PointF(Top.X + w / 2, Top.Y + h / 2);

                HotPoints[0] = p1;
                HotPoints[1] = p2;
                HotPoints[2] = p3;
                HotPoints[3] = p4;

                Boundary.X = -w / 2;
                Boundary.Y = 0;
                Boundary.Width = w;
                Boundary.Height = h;
                Center.X = Top.X;
                Center.Y = Top.Y + h / 2;
            }
        }

        private string PureChinese(string inputString) {

            // Removes every character outside U+4E00–U+9FA5 other than '@', so the result's length
            // counts those characters.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^\u4e00-\u9fa5@]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            string result = regex.Replace(inputString, "");
            return result;

        }

        private string Trunc(string inputData, int len) {
            if (len <= 0) return inputData;

            ASCIIEncoding encoding = new ASCIIEncoding();
            int count = 0;
            string result = "";
            byte[] bytes = encoding.GetBytes(inputData);
            for (int i = 0; i < bytes.Length; i++) {
                // ASCIIEncoding maps each non-ASCII character to byte 63, so such characters and a
                // literal '?' count two. Bytes below 32, such as '\r' or tab, are counted but not
                // copied. The character that pushes count past len is still kept, so 20 CJK
                // characters with len 30 yield the first 16.
                count += bytes[i] == 63 ? 2 : 1;
                if(bytes[i] > 31) result += inputData.Substring(i, 1);
                if (count > len) {
                    break;
                }
            }
            return result;
        }
    }
}
