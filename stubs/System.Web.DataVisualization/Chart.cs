// Stand-in for the chart renderer System.Web.DataVisualization, which Mono lacks: only what
// Graph.aspx.cs and Measure.aspx.cs call. It draws no image: it renders each series' name and
// its points as x;y pairs in HTML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType
    {
        Spline
    }

    public class Chart : WebControl
    {
        public SeriesCollection Series { get; } = new SeriesCollection();

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (Series s in Series)
            {
                writer.Write("<div class=\"series\"><b>{0}</b>", HttpUtility.HtmlEncode(s.Name));
                foreach (DataPoint p in s.Points)
                    writer.Write(" <span>{0};{1}</span>", Convert.ToString(p.X, CultureInfo.InvariantCulture), Convert.ToString(p.Y, CultureInfo.InvariantCulture));
                writer.Write("</div>");
            }
        }
    }

    public class SeriesCollection : List<Series>
    {
        public Series this[string name]
        {
            // An unknown name gives null here, where the library throws. A duplicate name passed
            // to Add is also accepted, and lookup finds the first.
            get { return Find(s => s.Name == name); }
        }

        public Series Add(string name)
        {
            Series s = new Series { Name = name };
            Add(s);
            return s;
        }
    }

    public class Series
    {
        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class DataPoint
    {
        public object X;
        public object Y;
    }

    public class DataPointCollection : List<DataPoint>
    {
        public void AddXY(object x, object y)
        {
            Add(new DataPoint { X = x, Y = y });
        }
    }
}
