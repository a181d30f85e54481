namespace EllaRel.DataAccess
{
    /// <summary>
    /// Class representing the outcome of a call to the EllaRel API.
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// A default-constructed instance reports failure with code 0 and a null message. Only the
        /// static instances below set other values.
        /// </summary>
        private bool isSuccess = false;
        private int errorCode = 0;

        /// <summary>
        ///  Returns true if the associated operation did not encounter any execution errors.
        /// </summary>
        /// <returns>True if there no execution errors were encountered.</returns>
        public bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// Returns the error code associated with the execution error. Will
        /// return zero if there are no execution errors.
        /// </summary>
        /// <returns>An error code if there were execution errors, zero otherwise.</returns>
        public int GetErrorCode()
        {
            return errorCode;
        }

        /// <summary>
        /// Gets the error message associated with the execution error.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Shared read-only instances. The fields are private and ErrorMessage has a private
        /// setter, so callers cannot alter them.
        /// </summary>
        public static readonly OperationResult Success = new OperationResult
        {
            isSuccess = true,
            errorCode = 0,
            ErrorMessage = string.Empty
        };

        /// <summary>
        /// Same values as Success, so IsSuccess, GetErrorCode and ErrorMessage cannot tell the two
        /// apart. Only a reference comparison can.
        /// </summary>
        public static readonly OperationResult Warning = new OperationResult
        {
            isSuccess = true,
            errorCode = 0,
            ErrorMessage = string.Empty
        };

        /// <summary>
        /// Each failure instance carries its own non-zero code, so callers may compare either the
        /// code or the reference.
        /// </summary>
        public static readonly OperationResult AccessDenied = new OperationResult
        {
            isSuccess = false,
            errorCode = 4,
            ErrorMessage = "Access is denied - perhaps the symbol does not exist or you do not have permissions to access it."
        };

        public static readonly OperationResult DatabaseNotAvailable = new OperationResult
        {
            isSuccess = false,
            errorCode = 17,
            ErrorMessage = "Database is not available."
        };

        public static readonly OperationResult WatchlistDoesNotExist = new OperationResult
        {
           isSuccess = false,
           errorCode = 18,
           ErrorMessage = "Watchlist does not exist."
        };

        public static readonly OperationResult ErrorAccessingItem = new OperationResult
        {
            isSuccess = false,
            errorCode = 19,
            ErrorMessage = "There was a problem accessing this item - it should be considered invalid."
        };

        public static readonly OperationResult IndexNotFound = new OperationResult
        {
            isSuccess = false,
            errorCode = 20,
            ErrorMessage = "Index not found"
        };

        public static readonly OperationResult DatabaseCorruption = new OperationResult
        {
            isSuccess = false,
            errorCode = 25,
            ErrorMessage = "Database is corrupted."
        };
    }
}
