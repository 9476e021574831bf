namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Class to hold table name as part of expression.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TableArithTable : TableArith
    {
        /// <summary>
        /// The table name - related to base class by ArithType = ValueTable.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string TableName { get; set; }

        /// <summary>
        /// Default constructor (required for serialisation).
        /// </summary>
        public TableArithTable()
        { }

        /// <summary>
        /// Constructor with value assignment.
        /// </summary>
        /// <param name="NameNew">Value for holding.</param>
        public TableArithTable(string NameNew)
        {
            // Setting ValueTable is what makes the base Clone cast to this class.
            this.TableName = NameNew;
            this.ArithType = TableArithTypes.ValueTable;
        }

        /// <summary>
        /// Clones this object - defined as no child to save looking at type..
        /// </summary>
        /// <returns>The clone.</returns>
        public TableArithTable Clone()
        {
            // Memberwise copy shares the name string, which is immutable, so the clone is
            // independent.
            return (TableArithTable)this.MemberwiseClone();
        }
 
        /// <summary>
        /// ToString for this part.
        /// </summary>
        /// <returns>Just the value but prefixed with '#'.</returns>
        public override string ToString()
        {
            // A null TableName gives just "#".
            return this.ToStringThisName(this.TableName);
        }

        /// <summary>
        /// ToString for this part - but can specify table name.
        /// </summary>
        /// <param name="NameToUse">The name to use in place of the actual or if 
        /// actual table name missing.</param>
        /// <returns>The given name prefixed with '#', or '?' if not a table reference.</returns>
        public string ToStringThisName(string NameToUse)
        {
            // Guards against a deserialised object whose ArithType was not ValueTable.
            if (this.ArithType == TableArithTypes.ValueTable)
                return "#" + NameToUse;
            return "?";
        }
    }

}
