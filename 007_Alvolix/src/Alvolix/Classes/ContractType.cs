namespace Alvolix.Classes
{
    /// <summary>
    /// How a continuous contract joins its months. customized.cc stores the number, in the order of
    /// the edit form's contract-type list.
    /// </summary>
    public enum ContractType
    {
        Simple,
        BackAdjusted,
        Proportional
    }
}
