namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Parent class and ToString for operator.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TableArith
    {
        /// <summary>
        /// Type of part of an arithmetic operation.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public TableArithTypes ArithType;

        /// <summary>
        /// Empty constructor (required for serialisation).
        /// </summary>
        public TableArith()
        { }

        /// <summary>
        /// Constructor just for operator allowing it to be constant.
        /// </summary>
        /// <param name="TypeNew">The new type which must be an operator not a value.</param>
        public TableArith(TableArithTypes TypeNew)
        {
            // Only the four operator types are accepted here; value parts must be built through
            // TableArithConstant or TableArithTable so that their data field is set alongside the
            // type.
            if (TypeNew == TableArithTypes.ControlDivide || TypeNew == TableArithTypes.ControlMinus
                || TypeNew == TableArithTypes.ControlPlus || TypeNew == TableArithTypes.ControlTimes)
                ArithType = TypeNew;
            else
                throw new System.ArgumentException(AllTexts.ERR_Program_Arg + " - TableArith");
        }

        /// <summary>
        /// Clone a copy of the current object (calls the appropriate child method).
        /// </summary>
        /// <returns>The clone.</returns>
        public TableArith Clone()
        {
            // Dispatch on ArithType rather than runtime type, so a part whose type says ValueTable
            // must really be a TableArithTable or the cast throws.
            if (this.ArithType == TableArithTypes.ValueTable)
                return ((TableArithTable)this).Clone();
            if (this.ArithType == TableArithTypes.ValueConstant)
                return ((TableArithConstant)this).Clone();
            // Operators hold only the enum, so a shallow copy is a full copy.
            return (TableArith)this.MemberwiseClone();
        }

        /// <summary>
        /// Is this a plus or a minus? (operation addition or subtraction).
        /// </summary>
        public TableArithTypes ArithTypeMerged
        {
            get
            {
                // Groups operators by precedence: plus and minus both report ControlPlus, times
                // and divide both report ControlTimes, values pass through unchanged.
                if (this.ArithType == TableArithTypes.ControlMinus || this.ArithType == TableArithTypes.ControlPlus)
                    return TableArithTypes.ControlPlus;
                if (this.ArithType == TableArithTypes.ControlTimes || this.ArithType == TableArithTypes.ControlDivide)
                    return TableArithTypes.ControlTimes;
                return this.ArithType;
            }
        }

        /// <summary>
        /// Is the current object an operator (ie plus, minus, times or divide).
        /// </summary>
        public bool ArithIsOperator
        {
            get
            {
                switch (this.ArithType)
                {
                    case TableArithTypes.ControlDivide:
                    case TableArithTypes.ControlMinus:
                    case TableArithTypes.ControlPlus:
                    case TableArithTypes.ControlTimes:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Does this part ref to a table (T).
        /// </summary>
        public bool ArithRefersToTable { get { return this.ArithType == TableArithTypes.ValueTable; } }

        /// <summary>
        /// Is this part a constant.
        /// </summary>
        public bool ArithIsConstant { get { return this.ArithType == TableArithTypes.ValueConstant; } }

        /// <summary>
        /// Is this part a value whether constant or table.
        /// </summary>
        public bool ArithIsValue
        {
            get
            {
                return this.ArithType == TableArithTypes.ValueTable || this.ArithType == TableArithTypes.ValueConstant;
            }
        }

        /// <summary>
        /// ToString for control buttons - as in field above.
        /// </summary>
        /// <returns></returns>
        public virtual string ToText()
        {
            // Value types fall to the faulty text, since this is meant only for operator buttons.
            switch (this.ArithType)
            {
                case TableArithTypes.ControlPlus:
                    return AllTexts.CON_Arithmetic_Plus;
                case TableArithTypes.ControlMinus:
                    return AllTexts.CON_Arithmetic_Minus;
                case TableArithTypes.ControlTimes:
                    return AllTexts.CON_Arithmetic_Times;
                case TableArithTypes.ControlDivide:
                    return AllTexts.CON_Arithmetic_Divide;
                default:
                    return AllTexts.CON_Definition_Faulty;
            }
        }

        /// <summary>
        /// ToString for control buttons - for displaying constructed formula.
        /// Overridden by TableArithConstant and TableArithTable.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Value parts override this, so "?" here means an operator field holding a value type
            // on the base class.
            switch (this.ArithType)
            {
                case TableArithTypes.ControlDivide:
                    return "/";
                case TableArithTypes.ControlMinus:
                    return "-";
                case TableArithTypes.ControlPlus:
                    return "+";
                case TableArithTypes.ControlTimes:
                    return "*";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// ToString for definition item - uses the QDF format not required here.
        /// </summary>
        /// <returns></returns>
        public virtual string ToStringQDF()
        {
            // Defaults to the plain display form; subclasses override ToString, so the virtual
            // call picks up their text too.
            return this.ToString();
        }
    }

}
