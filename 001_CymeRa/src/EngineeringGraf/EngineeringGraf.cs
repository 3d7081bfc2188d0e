/*
 * Holds the per-line storage used by the graph engine: one PointData per plotted line, with its
 * samples, scaling and display settings, plus shared limits in GConst.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EngineeringGraf
{//************************************************************************************************
    class PointData
    {//********************************************************************************************
        /// <summary>
        /// Fixed at MaxDataPoints entries for every line. DataPoint is a struct, so unused entries
        /// hold 0.
        /// </summary>
        internal DataPoint[] DatArr = new DataPoint[GConst.MaxDataPoints];

        internal int ScreenStart, ScreenEnd;
        internal float ScreenSpan, ScreenZero;
        internal int DataLen, DecimalPoints;
        internal Color PointColor;
        internal float LineWidth;
        internal String PointName, PointDescription;
        internal float PointSpan, PointZero;
        internal double ScreenAverage, PointSpacingEU;
        //****************************************************************************************
        internal struct DataPoint
        {//************************************************************************************
            internal float Value;
        };
    }
    //************************************************************************************************
    class GConst
    {//********************************************************************************************
        /// <summary>
        /// DataGraph scans PData indices 0 to MaxLines - 1 when looking up a line by name.
        /// </summary>
        internal static int MaxLines = 18;
        internal static double pi = 3.1415926;
        internal static int MaxDataPoints = 600;
    }
}
