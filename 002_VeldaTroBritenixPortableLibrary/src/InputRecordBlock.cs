namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The record being entered through the input window: the project and the data column of each
    /// entry (-1 when it has none).
    /// </summary>
    public class InputRecordBlock
    {
        public ProjectDetailsPortable Pdp { get; set; }

        public int[] ColumnsInData { get; set; }

        public InputRecordBlock(ProjectDetailsPortable PdpNew, int[] ColumnsInDataNew)
        {
            Pdp = PdpNew;
            ColumnsInData = ColumnsInDataNew;
        }
    }
}
