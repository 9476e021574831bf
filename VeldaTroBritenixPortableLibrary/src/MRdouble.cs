namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A double that can also stand for a state other than a value, such as missing.
    /// </summary>
    public struct MRdouble
    {
        /// <summary>
        /// The value; meaningful only when Gt is ValidValue.
        /// </summary>
        public double Value;

        /// <summary>
        /// What the value stands for.
        /// </summary>
        public GeneralTypes Gt;

        /// <summary>
        /// The value as a double; 0 when it is not a valid value.
        /// </summary>
        public double DoubleValue { get { return Gt == GeneralTypes.ValidValue ? Value : 0.0; } }

        public MRdouble(double valueNew)
        {
            Value = valueNew;
            Gt = GeneralTypes.ValidValue;
        }

        public MRdouble(GeneralTypes gtNew)
        {
            Value = 0.0;
            Gt = gtNew;
        }

        public static explicit operator MRdouble(double valueNew)
        {
            return new MRdouble(valueNew);
        }

        /// <summary>
        /// The value as text, or empty when it is not a valid value.
        /// </summary>
        public override string ToString()
        {
            return Gt == GeneralTypes.ValidValue ? Value.ToString() : string.Empty;
        }
    }
}
