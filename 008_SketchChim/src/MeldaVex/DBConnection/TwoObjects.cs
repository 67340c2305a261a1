namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A pair of values.
    /// </summary>
    public class TwoObjects
    {
        public object First { get; set; }
        public object Second { get; set; }
    }
}
