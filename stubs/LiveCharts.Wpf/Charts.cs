// Stand-in for the LiveCharts.Wpf chart renderer, which the registry does not serve: it holds
// only what Pages/Assessment/Dashboard sets on its charts and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Wpf;

namespace LiveCharts
{
    public enum LegendLocation { Top, Right }

    /// <summary>
    /// The point that a series label describes.
    /// </summary>
    public class ChartPoint
    {
    }

    public class ChartValues<T> : List<T>
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> values) : base(values)
        {
        }
    }

    public class SeriesCollection : List<Series>
    {
    }
}

namespace LiveCharts.Wpf
{
    public class Chart : Control
    {
        public SeriesCollection Series { get; set; }
        public LegendLocation LegendLocation { get; set; }
    }

    public class PieChart : Chart
    {
    }

    public class CartesianChart : Chart
    {
        public List<Axis> AxisX { get; } = new List<Axis>();
        public List<Axis> AxisY { get; } = new List<Axis>();
    }

    public class Axis
    {
        public IList<string> Labels { get; set; }
    }

    public class Series
    {
        public string Title { get; set; }
        public IList Values { get; set; }
        public Brush Fill { get; set; }
        public bool DataLabels { get; set; }
        public Func<ChartPoint, string> LabelPoint { get; set; }
    }

    public class PieSeries : Series
    {
    }

    public class ColumnSeries : Series
    {
    }
}
