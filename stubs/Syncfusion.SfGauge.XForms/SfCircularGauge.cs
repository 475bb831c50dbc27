// Stand-in for the Syncfusion circular gauge: its settings as plain data; drawing is the renderer's.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public enum GaugeType
    {
        Default
    }

    public enum PointerType
    {
        Needle
    }

    public class SfCircularGauge : View
    {
        public GaugeType GaugeType { get; set; }

        public ObservableCollection<Scale> Scales { get; } = new ObservableCollection<Scale>();
    }

    public class Scale
    {
        public double StartAngle { get; set; }
        public double SweepAngle { get; set; }
        public double Interval { get; set; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public double RimThickness { get; set; }
        public Color RimColor { get; set; }
        public double LabelOffset { get; set; }
        public int MinorTicksPerInterval { get; set; }
        public Color LabelColor { get; set; }
        public double LabelFontSize { get; set; }
        public TickSettings MajorTickSettings { get; set; }
        public TickSettings MinorTickSettings { get; set; }
        public ObservableCollection<Pointer> Pointers { get; } = new ObservableCollection<Pointer>();
        public ObservableCollection<Range> Ranges { get; } = new ObservableCollection<Range>();
    }

    public class Range
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public double Thickness { get; set; }
        public Color Color { get; set; }
    }

    public class Pointer
    {
        /// <summary>
        /// A plain property here, where Syncfusion's pointer value is bindable, so setting it
        /// raises no change notice.
        /// </summary>
        public double Value { get; set; }
        public double Thickness { get; set; }
        public Color Color { get; set; }
    }

    public class NeedlePointer : Pointer
    {
        public PointerType Type { get; set; }
        public double LengthFactor { get; set; }
        public Color KnobColor { get; set; }
        public double KnobRadius { get; set; }
    }

    public class TickSettings
    {
        public Color Color { get; set; }
        public double Length { get; set; }
        public double Offset { get; set; }
        public double Thickness { get; set; }
    }
}
