/*
 * Plain 2D geometry holders with public fields and no behaviour: a point with X and Y coordinates,
 * a segment that stores its two endpoint points, and an infinite line stored as the coefficients
 * of a*X+b*Y+c=0, so callers read and write the fields directly.
 */
namespace Tool

{
    //GIS2是定义GIS2中涉及的数据类型，包括点、直线、线段等类型。


    #region GIS2 2D geomety datatypes.

    class GIS2

    {

    }

    public class Point2D//点

    {

        //this used for point coordinate

        #region ##############Members of Point:

        public double X, Y;

        #endregion ##############Members of Point;

        #region ##############Construct and deconstruct methods for Point:

        public Point2D(double a = 0, double b = 0)//这个是用来给X和Y设定默认值的，先设定为0，0

        {

            X = a;

            Y = b;

        }

        #endregion ##############Construct and deconstruct methods for Point;

    };

    public class LINESEG//线段（用s表示线段的开始，用e表示线段的末尾）

    {

        //this used for line segement

        #region ##############Members of LINESEG:

        public Point2D s, e;

        #endregion ##############Members of LINESEG;

        #region ##############Construct and deconstruct methods for LINESEG:

        public LINESEG(Point2D a, Point2D b) { s = a; e = b; }

        /// <summary>
        /// The parameterless form leaves both s and e null until they are assigned.
        /// </summary>
        public LINESEG() { }

        #endregion ##############Construct and deconstruct methods for LINESEG;

    }

    public class LINE//直线

    {

        //this used for Line

        //a*X+b*Y+c=0;

        #region ##############Members of LinearEquation:

        public double a, b, c;

        #endregion ##############Members of LinearEquation;

        #region ##############Construct and deconstruct methods for LinearEquation:

        /// <summary>
        /// The defaults a=1, b=-1, c=0 give X - Y = 0, the line y = x.
        /// </summary>
        public LINE(double d1 = 1, double d2 = -1, double d3 = 0) { a = d1; b = d2; c = d3; }

        #endregion ##############Construct and deconstruct methods for LinearEquation;

    };

    #endregion GIS2 2D geomety datatypes.

}
