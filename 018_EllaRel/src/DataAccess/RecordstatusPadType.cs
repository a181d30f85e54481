namespace EllaRel.DataAccess
{
    ///Must start at 2. 0 and 1 internally reserverd
    public enum RecordstatusPadType
    {
        /// <summary>
        /// The enum's default value 0 is not a named member here.
        /// </summary>
        UnPadded = 2,
        PartialDatePadded = 21,
        Padded = 41
    }
}
