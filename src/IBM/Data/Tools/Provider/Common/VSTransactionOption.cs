namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// How a script's statements are committed.
	/// </summary>
	public enum VSTransactionOption
	{
		/// <summary>Each statement commits on its own.</summary>
		ScriptExec_NoTransaction,
		/// <summary>The provider issues no commit; each statement stands as the server leaves it.</summary>
		NoCommit,
		/// <summary>All statements in one transaction, committed when every one succeeds.</summary>
		TransactionOnIfSuccess,
		/// <summary>All statements in one transaction, rolled back at the end.</summary>
		Rollback,
		/// <summary>The statement runs in a transaction of its own, committed at its end.</summary>
		Supported,
		/// <summary>Statements that read and write, each committing on its own (as ScriptExec_NoTransaction).</summary>
		VS_TRANS_READ_WRITE
	}
}
