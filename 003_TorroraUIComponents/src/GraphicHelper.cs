/*
 * Supplies stateless GDI+ drawing routines for control faces: half-height gloss highlights,
 * gradient fills, borders, a radially shaded button, progress tick lines, a seven-shape logo
 * pattern and double chevrons. Rounded outlines come from ControlHelper path builders, and where a
 * corner argument exists, 0 falls back to a plain rectangle. Each routine draws straight onto the
 * Graphics it is given and keeps nothing between calls.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

#endregion

namespace Torrora.UI.Components
{
    public static class GraphicHelper
    {
        internal static void DrawHighLight(Graphics g, Rectangle area, int corner)
        {
            var startColor = Color.FromArgb(102, Color.White);
            var endColor = Color.FromArgb(102, 122, 122, 122);

            // Rectangle is a struct, so halving this copy leaves the caller's area unchanged; for
            // example, 100 by 31 becomes 100 by 15, shaded from 40 percent white down to 40
            // percent grey.
            area.Height = (area.Height/2);

            using (var brush = new LinearGradientBrush(area, startColor, endColor, LinearGradientMode.Vertical))
            {
                if (corner != 0)
                {
                    using (var highLightPath = ControlHelper.GetRoundPath(area, corner))
                    {
                        g.FillPath(brush, highLightPath);
                    }
                }
                else
                {
                    g.FillRectangle(brush, area);
                }
            }
        }

        internal static void DrawTick(Graphics g, IStorageTickItem item, int baseWidth, double totalValue, Rectangle parentRect)
        {
            int width = 0;

            // Example: baseWidth 200, Value 25 and total 100 give an offset of 50, so the line
            // sits at parentRect.Left + 50; a total of zero or less leaves x at 0.
            if (totalValue > 0)
            {
                int offSet = (int) Math.Round(baseWidth*(item.Value/totalValue));
                width = parentRect.Left + offSet;

                // Clamped 2 pixels inside the right edge so the 2-pixel pen stays within the
                // parent.
                if (width >= parentRect.Right)
                {
                    width = parentRect.Right - 2;
                }
            }

            using (var tickPen = new Pen(item.TickColor, 2))
            {
                g.DrawLine(tickPen, new Point(width, parentRect.Top), new Point(width, parentRect.Bottom));
            }
        }

        internal static void DrawItem(Graphics g, IStorageProgressItem item, Rectangle area, int corner)
        {
            // A LinearGradientBrush can't be built from a zero-width or zero-height rectangle, so
            // empty areas are skipped.
            if (area.Width != 0 && area.Height != 0)
            {
                using (var brush = new LinearGradientBrush(area, item.ItemGradientStartColor, item.ItemGradientEndColor, LinearGradientMode.Vertical))
                {
                    if (corner != 0)
                    {
                        using (var itemPath = ControlHelper.GetRoundPath(area, corner))
                        {
                            g.FillPath(brush, itemPath);
                        }
                    }
                    else
                    {
                        g.FillRectangle(brush, area);
                    }
                }
            }
        }

        internal static void DrawBorder(Graphics g, Rectangle area, int radius, Color color)
        {
            // Shrunk by 2 so the 1-pixel stroke on the right and bottom edges stays inside area:
            // 100 by 40 becomes 98 by 38.
            var ctlRect = new Rectangle(area.X, area.Y, area.Width - 2, area.Height - 2);

            using (GraphicsPath borderPath = ControlHelper.GetRoundPath(ctlRect, radius))
            {
                var borderPen = new Pen(color, 1);
                g.DrawPath(borderPen, borderPath);
                borderPen.Dispose();
            }
        }

        #region Button

        /// <summary>
        /// Fills a rounded rectangle with a PathGradientBrush on an ellipse sized from the
        /// control's aspect, so innerColor sits at the ellipse centre and fades to outerColor at
        /// its rim.
        /// </summary>
        internal static void DrawButton(Graphics g, Rectangle client, Color innerColor, Color outerColor, int corner, float spread)
        {
            using (var path = new GraphicsPath())
            using (GraphicsPath buttonPath = ControlHelper.GetRoundPath(client, corner))
            {

                // In the wide case the circle, 1.4 times the width across, is centred on the
                // middle of the bottom edge; for 100 by 30 it spans x - 20 to x + 120 and y - 40
                // to y + 100.
                if (client.Width > client.Height) //wider than high -> elliptical
                {
                    //draw inside the control a ellipse
                    //the ellipse' width is 140% of the control width
                    //the ellipse' height is 140% of the control width
                    path.AddEllipse(client.X - client.Width*0.2f, // move to left a distance of 20% of the control width
                                    client.Y + client.Height - client.Width*0.7f,
                                    // move down by a value of control height - (70% of control width)
                                    client.Width*1.4f, // the ellipse' width is 140% of control width
                                    client.Width*1.4f); // the ellipse' height is equal to 140% of control width
                }
                else if (client.Width < client.Height) //higher than width -> elliptical
                {
                    //draw inside the control a ellipse
                    //the ellipse' width is 120% of the control height
                    //the ellipse' height is 120% of the control height
                    path.AddEllipse(client.X + client.Width/2 - client.Height*0.6f,
                                    // move left to the middle of the control - 60% of control height
                                    client.Y - client.Height*0.1f, // move up by 10% of the control height
                                    client.Height*1.2f, // width is120% of control height
                                    client.Height*1.2f); // height is 120% of control height
                }
                else if (client.Width == client.Height) //as wide as high -> round
                {
                    //draw inside the control a ellipse
                    //the ellipse' width is 140% of the control width
                    //the ellipse' height is 140% of the control width
                    path.AddEllipse(client.X - client.Width*0.2f, // move to left by 20% of control width
                                    client.Y - client.Height*0.2f, // move up by 20% of control height
                                    client.Height*1.4f, // width os 140% of control width
                                    client.Height*1.4f); // height is 140% of control width
                }


                // For tall and square controls the circle is centred on the control itself, 1.2
                // times the height across when tall and 1.4 times when square, so the inner colour
                // sits in the middle.
                using (var brush = new PathGradientBrush(path))
                {
                    brush.CenterColor = innerColor;
                    // One surround colour applies to every rim point, and the spread
                    // FocusScales, from 0 to 1, set how much of the ellipse keeps the solid inner
                    // colour before blending starts.
                    brush.SurroundColors = new[] {outerColor};

                    //define the center color to be drawn in the middle
                    //of the button
                    //define the colors to be drawn on the outline of the button
                    brush.FocusScales = new PointF(spread, spread);
                    // The gradient is defined on the ellipse but fills the rounded button outline,
                    // so only the part of it inside the button shows.
                    g.FillPath(brush, buttonPath);
                }
            }
        }

        /// <summary>
        /// Draws the higlighted top part ( in this case 50% of the height) of
        /// an rectangle with round edges
        /// </summary>
        /// <param name="g">The graphics of Graphics type</param>
        /// <param name="area">Area of type rectangle where to draw the highlight</param>
        /// <param name="corner">The radius of the edges as int</param>
        internal static void DrawButtonHighLight(Graphics g, Rectangle area, int corner)
        {
            // Lower alphas than DrawHighLight, rising from 30 to 50, give a fainter white gloss
            // that brightens toward the vertical middle.
            Color startColor = Color.FromArgb(30, Color.White);
            Color endColor = Color.FromArgb(50, Color.White);

            area.Height = (area.Height/2);

            using (var brush = new LinearGradientBrush(area, startColor, endColor, LinearGradientMode.Vertical))
            {
                if (corner != 0)
                {
                    using (var highLightPath = ControlHelper.GetRoundPath(area, corner))
                    {
                        g.FillPath(brush, highLightPath);
                    }
                }
                else
                {
                    g.FillRectangle(brush, area);
                }
            }
        }

        #endregion

        /// <summary>
        /// Lays out seven shapes in three columns of quarter-width, quarter-height cells; each
        /// lower row is shifted left by r.Width/16, which slants the columns.
        /// </summary>
        internal static void DrawBlackBerryLogoPath(Graphics g, Rectangle r, Color c)
        {
            int deltaX = r.Width/8;
            int width = r.Width/4;
            int deltaWidth = r.Width/16;
            int height = r.Height/4;
            int deltaY = r.Height/8;

            // Example: r 64 by 64 gives 16 by 16 cells with rows 24 apart, and columns starting at
            // x 8, 28 and 44, the third starting at y 16.
            var rect1 = new Rectangle(deltaX, 0, width, height);
            var rect2 = new Rectangle(rect1.Right + deltaY/2, 0, width, height);
            var rect3 = new Rectangle(rect2.Right, height, width, height);

            using (var brush = new SolidBrush(c))
            {
                // The columns get two, three and two shapes, drawn top to bottom with one shared
                // brush.
                DrawBlackBerrySingleBPath(g, rect1, brush);
                rect1.Y += height + deltaY;
                rect1.X -= deltaWidth; //move to the left by 6%
                DrawBlackBerrySingleBPath(g, rect1, brush);
                DrawBlackBerrySingleBPath(g, rect2, brush);
                rect2.Y += height + deltaY;
                rect2.X -= deltaWidth; //move to the left by 6%
                DrawBlackBerrySingleBPath(g, rect2, brush);
                rect2.Y += height + deltaY;
                rect2.X -= deltaWidth; //move to the left by 6%
                DrawBlackBerrySingleBPath(g, rect2, brush);
                DrawBlackBerrySingleBPath(g, rect3, brush);
                rect3.Y += height + deltaY;
                rect3.X -= deltaWidth; //move to the left by 6%
                DrawBlackBerrySingleBPath(g, rect3, brush);    
            }
        }

        internal static void DrawBlackBerrySingleBPath(Graphics g, Rectangle r, Brush brush)
        {
            // The path from ControlHelper is disposed right after the fill.
            using (GraphicsPath path = ControlHelper.GetBlackBerrySingleBPath(r))
            {
                g.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Draws two stacked V polylines with their points at the bottom, the second half a height
        /// below the first; for r 10 by 10 at the origin the first runs (0,0), (5,5), (10,0).
        /// </summary>
        internal static void DrawChevronUp(Graphics g, Rectangle r, Color c)
        {
            // Integer halving makes an odd width end one pixel short: width 11 puts the right end
            // at r.X + 10.
            int deltaX = r.Width/2;
            int deltaY = r.Height/2;
            var line1 = new Point[]
                        {
                            new Point(r.X, r.Y),
                            new Point(r.X + deltaX, r.Y + deltaY),
                            new Point(r.X + deltaX*2, r.Y)
                        };
            var line2 = new Point[]
                        {
                            new Point(r.X, r.Y + deltaY),
                            new Point(r.X + deltaX, r.Y + deltaY*2),
                            new Point(r.X + deltaX*2, r.Y + deltaY)
                        };

            using (var pen = new Pen(c, 1.6f))
            {
                g.DrawLines(pen, line1);
                g.DrawLines(pen, line2);
            }
        }

        /// <summary>
        /// Same layout as DrawChevronUp with the points at the top: for r 10 by 10 at the origin
        /// the lines run (0,5), (5,0), (10,5) and (0,10), (5,5), (10,10).
        /// </summary>
        internal static void DrawChevronDown(Graphics g, Rectangle r, Color c)
        {
            int deltaX = r.Width/2;
            int deltaY = r.Height/2;
            var line1 = new Point[]
                        {
                            new Point(r.X, r.Y + deltaY),
                            new Point(r.X + deltaX, r.Y),
                            new Point(r.X + deltaX*2, r.Y + deltaY)
                        };
            var line2 = new Point[]
                        {
                            new Point(r.X, r.Y + deltaY*2),
                            new Point(r.X + deltaX, r.Y + deltaY),
                            new Point(r.X + deltaX*2, r.Y + deltaY*2)
                        };

            using (var pen = new Pen(c, 1.6f))
            {
                g.DrawLines(pen, line1);
                g.DrawLines(pen, line2);
            }
        }
    }
}
