/*
 * Names the price database kinds, Cobra or Sqlite, with None for neither.
 */
namespace EllaRel.DataAccess
{
    internal enum TypeOfPriceDatabase
    {
        None,
        Cobra,
        Sqlite,
    };
}
