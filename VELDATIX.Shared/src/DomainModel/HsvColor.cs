namespace VELDATIX.Shared.DomainModel
{
    /// <summary>
    /// A colour as hue (degrees, 0 to 360), saturation and value (both 0 to 1).
    /// </summary>
    public class HsvColor
    {
        public HsvColor(double hue, double saturation, double value)
        {
            Hue = hue;
            Saturation = saturation;
            Value = value;
        }

        public double Hue { get; set; }

        public double Saturation { get; set; }

        public double Value { get; set; }
    }
}
