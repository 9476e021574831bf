namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Class to hold constant as part of expression.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TableArithConstant : TableArith
    {
        /// <summary>
        /// The constant - related to base class by ArithType = ValueConstant.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public double ArithConstant;

        /// <summary>
        /// Default constructor (required for serialisation).
        /// </summary>
        public TableArithConstant()
        { }

        /// <summary>
        /// Constructor with value assignment.
        /// </summary>
        /// <param name="ConstantNew">Value for holding.</param>
        public TableArithConstant(double ConstantNew)
        {
            // The type must be set with the value, since the base Clone and display switch on
            // ArithType, not on the runtime class.
            this.ArithConstant = ConstantNew;
            this.ArithType = TableArithTypes.ValueConstant;
        }

        /// <summary>
        /// Clones this object - defined as no child to save looking at type..
        /// </summary>
        /// <returns>The clone.</returns>
        public TableArithConstant Clone()
        {
            // Hides the base Clone rather than overriding it; a call through a TableArith
            // reference still reaches here via the base type check. A double and enum copy fully.
            return (TableArithConstant)this.MemberwiseClone();
        }

        /// <summary>
        /// ToString for this part.
        /// </summary>
        /// <returns>Just the value.</returns>
        public override string ToString()
        {
            // Format comes from EntryConstants so saved and shown constants match everywhere.
            return ArithConstant.ToString(EntryConstants.StrDoubleFormat);
        }
    }

}
