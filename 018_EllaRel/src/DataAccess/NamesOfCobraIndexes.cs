namespace EllaRel.DataAccess
{
    //Cobra index names
    enum NamesOfCobraIndexes
    {
        /// <summary>
        /// Members take implicit values 0 to 2 in the order written, so reordering renumbers them.
        /// </summary>
        dilutions,
        ich,
        price,
    };
}
