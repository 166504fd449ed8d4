/*
 * Renders a flowchart into a new bitmap. Execute paints every node as a shape chosen by its Type
 * string, then draws each link as a right-angled connector between hot points of two nodes, ending
 * in a filled arrowhead. The shape methods share the static font, padding and line-width settings,
 * and they read each node's Top point and Boundary box. ASSIGN and OUTPUT boxes treat Boundary.X
 * and Boundary.Y as offsets from Top, while the other shapes treat Top as their top-centre and use
 * only the box size. Nodes are painted before links, so connectors lie on top of shapes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Drawing.Imaging;

namespace Elvitra.Transfer
{
    public static class FlowChart
    {
        static private string FontName = "宋体";
        static private int FontSize = 9;
        /// <summary>
        /// Gap in pixels between the top-left of an ASSIGN or OUTPUT box and its text.
        /// </summary>
        static private int Padding = 10;
        /// <summary>
        /// Outline pen width for node shapes; connectors use a 1-pixel pen instead.
        /// </summary>
        static private int LineWidth = 2;


        /// <summary>
        /// Shared by every polygon shape, and one point list serves both the fill and the outline,
        /// so the border traces the filled edge exactly.
        /// </summary>
        static private void FW_SHAPE(Graphics g, Color fillColor, Color borderColor, PointF[] poly)
        {
            g.FillPolygon(new SolidBrush(fillColor), poly);
            g.DrawPolygon(new Pen(borderColor, LineWidth), poly);
        }

        static private void FW_ARROW(Graphics g, PointF p1, PointF p2)
        {
            // d is the arrowhead length. The base sits d back from p2 along p1→p2 and spreads
            // 0.3*d to each side. Example: p1=(0,0) and p2=(0,20) give l=20, base centre (0,10)
            // and corners (-3,10) and (3,10), so a 6-wide, 10-long triangle tips at p2. p1 and p2
            // must differ, since l divides every offset.
            double d = 10.0;
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            double l = Math.Sqrt(dx * dx + dy * dy);
            double x = p2.X - dx * d / l;
            double y = p2.Y - dy * d / l;

            // Adding and subtracting the unit perpendicular (-dy, dx)/l, scaled by 3, places the
            // two corners symmetrically about the line.
            PointF point1 = new PointF((float)(x - d * 0.3 * dy / l), (float)(y + d * 0.3 * dx / l));
            PointF point2 = new PointF((float)(x + d * 0.3 * dy / l), (float)(y - d * 0.3 * dx / l));

            PointF[] poly = { p2, point2, point1 };

            g.FillPolygon(new SolidBrush(Color.Black), poly);
        }

        static private void FW_ASSIGN(Graphics g, FlowNode node)
        {
            // Boundary.X and Boundary.Y shift the box from Top, so a Boundary of (-50,0,100,40)
            // centres a 100-wide box under Top.
            PointF p1 = new PointF(node.Top.X + node.Boundary.X, node.Top.Y + node.Boundary.Y);
            PointF p2 = new PointF(node.Top.X + node.Boundary.X + node.Boundary.Width, node.Top.Y + node.Boundary.Y);
            PointF p3 = new PointF(node.Top.X + node.Boundary.X + node.Boundary.Width, node.Top.Y + node.Boundary.Y + node.Boundary.Height);
            PointF p4 = new PointF(node.Top.X + node.Boundary.X, node.Top.Y + node.Boundary.Y + node.Boundary.Height);

            PointF[] poly = { p1, p2, p3, p4 };

            FW_SHAPE(g, Color.FromArgb(240, 240, 240), Color.Black, poly);
            g.DrawString(node.Text, new Font(FontName, FontSize), new SolidBrush(Color.Black), node.Top.X + node.Boundary.X + Padding, node.Top.Y + node.Boundary.Y + Padding);
        }

        static private void FW_IF(Graphics g, FlowNode node)
        {
            // Diamond with its top vertex at Top, its side vertices half the width out at
            // mid-height and its bottom vertex Height below; Boundary.X and Boundary.Y play no
            // part here.
            PointF p1 = new PointF(node.Top.X, node.Top.Y);
            PointF p2 = new PointF(node.Top.X + node.Boundary.Width / 2, node.Top.Y + node.Boundary.Height / 2);
            PointF p3 = new PointF(node.Top.X, node.Top.Y + node.Boundary.Height);
            PointF p4 = new PointF(node.Top.X - node.Boundary.Width / 2, node.Top.Y + node.Boundary.Height / 2);

            PointF[] poly = { p1, p2, p3, p4 };

            FW_SHAPE(g, Color.FromArgb(240, 200, 200), Color.FromArgb(192, 100, 100), poly);
            // Text is roughly centred by shifting it left 3 pixels per character and up 6, an
            // estimate for the 9-point font, since no width is measured.
            g.DrawString(node.Text, new Font(FontName, FontSize), new SolidBrush(Color.Black), node.Center.X - node.Text.Length * 3, node.Center.Y - 6);
        }

        static private void FW_SWITCH(Graphics g, FlowNode node)
        {
            // Trapezoid narrower at the top: with Top.X=200 and Width=100, the top edge runs from
            // 160 to 240 and the bottom edge from 140 to 260.
            PointF p1 = new PointF(node.Top.X - node.Boundary.Width / 2 + 10, node.Top.Y);
            PointF p2 = new PointF(node.Top.X + node.Boundary.Width / 2 - 10, node.Top.Y);
            PointF p3 = new PointF(node.Top.X + node.Boundary.Width / 2 + 10, node.Top.Y + node.Boundary.Height);
            PointF p4 = new PointF(node.Top.X - node.Boundary.Width / 2 - 10, node.Top.Y + node.Boundary.Height);

            PointF[] poly = { p1, p2, p3, p4 };

            FW_SHAPE(g, Color.FromArgb(200, 240, 200), Color.FromArgb(100, 192, 100), poly);
            g.DrawString(node.Text, new Font(FontName, FontSize), new SolidBrush(Color.Black), node.Center.X - node.Text.Length * 3, node.Center.Y - 6);
        }

        static private void FW_STOP(Graphics g, FlowNode node)
        {
            // Mirror of the SWITCH trapezoid: the top edge is 20 wider than Width and the bottom
            // edge 20 narrower.
            PointF p1 = new PointF(node.Top.X - node.Boundary.Width / 2 - 10, node.Top.Y);
            PointF p2 = new PointF(node.Top.X + node.Boundary.Width / 2 + 10, node.Top.Y);
            PointF p3 = new PointF(node.Top.X + node.Boundary.Width / 2 - 10, node.Top.Y + node.Boundary.Height);
            PointF p4 = new PointF(node.Top.X - node.Boundary.Width / 2 + 10, node.Top.Y + node.Boundary.Height);

            PointF[] poly = { p1, p2, p3, p4 };

            FW_SHAPE(g, Color.FromArgb(200, 200, 200), Color.FromArgb(100, 100, 100), poly);
            g.DrawString(node.Text, new Font(FontName, FontSize), new SolidBrush(Color.Black), node.Center.X - node.Text.Length * 3, node.Center.Y - 6);
        }

        static private void FW_LOOP(Graphics g, FlowNode node)
        {
            // The ellipse is inscribed in a Width by Height box whose top edge is centred on Top.
            RectangleF rect = new RectangleF(node.Top.X - node.Boundary.Width / 2, node.Top.Y, node.Boundary.Width, node.Boundary.Height);

            // The fill is painted before the outline, as FW_SHAPE does, so the whole 2-unit border
            // stays visible.
            g.FillEllipse(new SolidBrush(Color.FromArgb(200, 200, 240)), rect);
            g.DrawEllipse(new Pen(Color.FromArgb(100, 100, 192), LineWidth), rect);
            g.DrawString(node.Text, new Font(FontName, FontSize), new SolidBrush(Color.Black), node.Center.X - node.Text.Length * 3, node.Center.Y - 6);
        }

        static private void FW_OUTPUT(Graphics g, FlowNode node)
        {
            PointF p1 = new PointF(node.Top.X + node.Boundary.X, node.Top.Y + node.Boundary.Y);
            PointF p2 = new PointF(node.Top.X + node.Boundary.X + node.Boundary.Width, node.Top.Y + node.Boundary.Y);
            // p3 and p5 drop 5 below the box, while p4 sits at Top.X and plain Top.Y+Height with
            // no Boundary.Y. When Boundary.Y is 0, the lower edge rises 5 pixels to a point under
            // Top, giving a V-shaped notch.
            PointF p3 = new PointF(node.Top.X + node.Boundary.X + node.Boundary.Width, node.Top.Y + node.Boundary.Y + node.Boundary.Height + 5);
            PointF p4 = new PointF(node.Top.X, node.Top.Y + node.Boundary.Height);
            PointF p5 = new PointF(node.Top.X + node.Boundary.X, node.Top.Y + node.Boundary.Y + node.Boundary.Height + 5);

            PointF[] poly = { p1, p2, p3, p4, p5 };

            FW_SHAPE(g, Color.FromArgb(240, 240, 240), Color.Black, poly);
            g.DrawString(node.Text, new Font(FontName, FontSize), new SolidBrush(Color.Black), node.Top.X + node.Boundary.X + Padding, node.Top.Y + node.Boundary.Y + Padding);
        }

        static private void FW_LINK(Graphics g, FlowNode node1, PositionIndex Index1, FlowNode node2, PositionIndex Index2)
        {
            PointF p1, p2, pointA, pointB;

            // HotPoints is indexed by the PositionIndex value, so the enum order must match the
            // order of a node's hot points.
            p1 = node1.HotPoints[(int)Index1];
            p2 = node2.HotPoints[(int)Index2];

            // Each branch routes with horizontal and vertical segments only, and a pair of sides
            // not handled below draws nothing. Example for BOTTOM to TOP: p1=(100,50) and
            // p2=(200,90) bend at y=70, via (100,70) and (200,70).
            if (Index1 == PositionIndex.BOTTOM && Index2 == PositionIndex.TOP)
            {
                pointA = new PointF(p1.X, (p1.Y + p2.Y) / 2);
                pointB = new PointF(p2.X, (p1.Y + p2.Y) / 2);

                PointF[] plist = { p1, pointA, pointB, p2 };
                g.DrawLines(new Pen(Color.Black, 1), plist);
                // The arrow is built from the last segment, so its head points the way the line
                // enters p2.
                FW_ARROW(g, pointB, p2);
            }

            if (Index1 == PositionIndex.RIGHT && Index2 == PositionIndex.TOP)
            {
                pointA = new PointF(p2.X, p1.Y);

                PointF[] plist = { p1, pointA, p2 };
                g.DrawLines(new Pen(Color.Black, 1), plist);
                FW_ARROW(g, pointA, p2);
            }

            if (Index1 == PositionIndex.RIGHT && Index2 == PositionIndex.RIGHT)
            {
                // The detour goes 60 pixels past whichever point lies further right, so the
                // vertical run lies right of both points.
                float outerX = p1.X > p2.X ? p1.X : p2.X;

                pointA = new PointF(outerX + 60, p1.Y);
                pointB = new PointF(outerX + 60, p2.Y);

                PointF[] plist = { p1, pointA, pointB, p2 };
                g.DrawLines(new Pen(Color.Black, 1), plist);
                FW_ARROW(g, pointB, p2);
            }

            if (Index1 == PositionIndex.LEFT && Index2 == PositionIndex.LEFT)
            {
                // Same detour on the left, 60 pixels beyond the leftmost point.
                float outerX = p1.X < p2.X ? p1.X : p2.X;

                pointA = new PointF(outerX - 60, p1.Y);
                pointB = new PointF(outerX - 60, p2.Y);

                PointF[] plist = { p1, pointA, pointB, p2 };
                g.DrawLines(new Pen(Color.Black, 1), plist);
                FW_ARROW(g, pointB, p2);
            }

            if (Index1 == PositionIndex.RIGHT && Index2 == PositionIndex.LEFT)
            {
                // The vertical run sits halfway between the X values of the two points.
                pointA = new PointF((p1.X + p2.X) / 2, p1.Y);
                pointB = new PointF((p1.X + p2.X) / 2, p2.Y);

                PointF[] plist = { p1, pointA, pointB, p2 };
                g.DrawLines(new Pen(Color.Black, 1), plist);
                FW_ARROW(g, pointB, p2);
            }
        }

        static public Bitmap Execute(int w, int h, ArrayList nodes, ArrayList links)
        {
            // The caller owns the returned bitmap; only the Graphics is disposed here.
            Bitmap bmp = new Bitmap(w, h);
            Graphics g = Graphics.FromImage(bmp);

            g.Clear(Color.White);

            // Width and height are reduced by 1 because DrawRectangle covers one pixel more than
            // its size, which would put the right and bottom edges outside the bitmap.
            g.DrawRectangle(new Pen(Color.Black, 1), 0, 0, w - 1, h - 1);

            for (int i = 0; i < nodes.Count; i++)
            {
                // Type is matched case-sensitively against the six known names. Any other value
                // draws nothing for that node, and an entry that is not a FlowNode throws on the
                // cast.
                FlowNode n = (FlowNode)nodes[i];
                if (n.Type == "ASSIGN") FW_ASSIGN(g, n);
                if (n.Type == "IF") FW_IF(g, n);
                if (n.Type == "LOOP") FW_LOOP(g, n);
                if (n.Type == "STOP") FW_STOP(g, n);
                if (n.Type == "OUTPUT") FW_OUTPUT(g, n);
                if (n.Type == "SWITCH") FW_SWITCH(g, n);
            }

            for (int i = 0; i < links.Count; i++)
            {
                FlowLink l = (FlowLink)links[i];
                // From and To choose which hot point of Start and of End the connector joins.
                FW_LINK(g, l.Start, l.From, l.End, l.To);
            }

            g.Dispose();
            return bmp;
        }

    }
}
