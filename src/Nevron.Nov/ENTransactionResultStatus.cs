namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying the result status of an executed transaction. 
	/// </summary>
	public enum ENTransactionResultStatus
	{
		/// <summary>
		/// The transaction has been successfully executed.
		/// </summary>
		Succeeded,

		/// <summary>
		/// The transaction has been successfully executed with error(s) (e.g. some
		/// any file or folder failed to be added, but the others are successfully added).
		/// </summary>
		SucceededWithError,

		/// <summary>
		/// The transaction has failed to execute (e.g. input is wrong).
		/// </summary>
		FailedNotExecuted,

		/// <summary>
		/// The transaction has been executed, but failed and the results are reverted (e.g. some
		/// fatal error occurred during execution).
		/// </summary>
		FailedRolledback,
	}
}
