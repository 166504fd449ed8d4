/*
 * Draws small charts with FlowChart.Execute and reads single pixels to check the background, the
 * fills of different node types, a link and the outline of a STOP node. The sampled points assume
 * the node sizes and placement FlowChart computes, so changing those can move a shape off a
 * sampled point.
 */
using System.Collections;
using System.Drawing;
using Elvitra.Transfer;
using Xunit;

namespace XToken.Tests
{
    public class FlowChartTests
    {
        [Fact]
        public void ExecuteDrawsNodesAndTheirLink()
        {
            FlowNode first = new FlowNode();
            first.Type = "ASSIGN";
            first.Top = new PointF(150, 10);
            first.Text = "S = 0";
            FlowNode second = new FlowNode();
            second.Type = "LOOP";
            second.Parent = first;
            second.Text = "DO 10 I = 1 , N";
            FlowLink link = new FlowLink();
            link.Start = first;
            link.From = PositionIndex.BOTTOM;
            link.End = second;
            link.To = PositionIndex.TOP;

            // The second node has no Top of its own; it is placed from its Parent, the first node.
            Bitmap bmp = FlowChart.Execute(300, 200, new ArrayList { first, second }, new ArrayList { link });

            // The points sampled are the background left of both nodes, a point inside the first
            // node, and one 15 pixels below the LOOP node's centre.
            Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), bmp.GetPixel(20, 100).ToArgb());
            Assert.Equal(Color.FromArgb(240, 240, 240).ToArgb(), bmp.GetPixel(200, 60).ToArgb());
            Assert.Equal(Color.FromArgb(200, 200, 240).ToArgb(), bmp.GetPixel(150, (int)second.Center.Y + 15).ToArgb());
            // The link runs down from the first node's bottom to the second node's top.
            Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(150, (int)(first.HotPoints[1].Y + second.HotPoints[0].Y) / 2).ToArgb());
        }

        [Fact]
        public void AStopNodeIsASymmetricTrapezoidWiderAtTheTop()
        {
            FlowNode stop = new FlowNode();
            stop.Type = "STOP";
            stop.Top = new PointF(150, 10);
            stop.Text = "STOP";

            // A 300-wide bitmap with the node's top at x = 150 centres the shape.
            Bitmap bmp = FlowChart.Execute(300, 100, new ArrayList { stop }, new ArrayList());

            // 120 wide and 60 high: the top edge runs from 80 to 220, the bottom one from 100 to 200.
            Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), bmp.GetPixel(85, 14).ToArgb());
            Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), bmp.GetPixel(215, 14).ToArgb());
            // At y = 66, near the bottom, the narrow edge leaves x = 95 and x = 205 outside the
            // shape, so those pixels stay white; at y = 14, x = 85 and x = 215 lie inside the wide
            // top.
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(95, 66).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(205, 66).ToArgb());
        }
    }
}
