/*
 * Line stores two PointF endpoints and computes a direction angle in degrees on each read.
 * IncludedAngleWith and CompareTo both build on that angle, so sorting Lines orders them by
 * direction.
 */
namespace Tool
{
    using System;
    using System.Drawing;

    public class Line : IComparable<Line>
    {
        private PointF start;

        private PointF end;

        public Line(PointF start, PointF end)
        {
            this.start = start;
            this.end = end;
        }

        public PointF Start
        {
            get { return this.start; }
            set { this.start = value; }
        }

        public PointF End
        {
            get { return this.end; }
            set { this.end = value; }
        }

        public Double Angle
        {
            get
            {
                Double dx = this.End.X - this.Start.X;
                Double dy = this.End.Y - this.Start.Y;

                // Math.Atan only yields -90..90 degrees. When dx is 0, dy/dx is an infinity, which
                // gives ±90. If both dx and dy are 0, the angle is NaN.
                Double angle = Math.Atan(dy / dx) * 180 / Math.PI;

                // This moves left-pointing lines into the correct half-plane, e.g. dx=-1, dy=1
                // gives -45+180=135.
                if (dx < 0)
                {
                    angle = angle + 180;
                }

                // This wraps the result into [0,360), e.g. dx=1, dy=-1 gives -45, which becomes
                // 315.
                if (angle < 0)
                {
                    angle = angle + 360;
                }

                return angle;
            }
        }

        public Double IncludedAngleWith(Line line)
        {
            Double angle = line.Angle;
            // Sweeps forward from this angle to the other, so the result is in [0,360), e.g. from
            // 350 to 10 gives 20.
            if (angle < this.Angle)
            {
                angle += 360;
            }

            return angle - this.Angle;
        }

        public int CompareTo(Line line)
        {
            if (this.Angle < line.Angle)
            {
                return -1;
            }
            else if (this.Angle == line.Angle)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
