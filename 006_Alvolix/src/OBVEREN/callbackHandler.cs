namespace OBVEREN
{
    /// <summary>
    /// Result callback of the start-up upgrade check: type 1 = done, go on loading; 2 = add msg to
    /// the status form formId; 3 = the user cancelled; 4 = write msg to the log.
    /// </summary>
    public delegate void callbackHandler(int type, int formId, string msg);
}
