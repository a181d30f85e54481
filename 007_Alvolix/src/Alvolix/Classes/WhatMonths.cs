namespace Alvolix.Classes
{
    /// <summary>
    /// Which months the edit form ticks: all, the contract's own, or none.
    /// </summary>
    public enum WhatMonths
    {
        All,
        Contract,
        None
    }
}
