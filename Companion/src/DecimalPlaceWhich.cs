namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// For one table, the index of the decimal places of each kind of figure in the lists of
    /// decimal places in use; each index selects a cell style.
    /// </summary>
    public class DecimalPlaceWhich
    {
        /// <summary>
        /// Index for weighted figures.
        /// </summary>
        public int WeightedFiguresDP;

        /// <summary>
        /// Index for unweighted figures.
        /// </summary>
        public int UnweightedFiguresDP;

        /// <summary>
        /// Index for percentages.
        /// </summary>
        public int PercentagesDP;

        /// <summary>
        /// Index for means.
        /// </summary>
        public int MeansDP;

        /// <summary>
        /// Index for standard deviations.
        /// </summary>
        public int StandardDeviationDP;
    }
}
