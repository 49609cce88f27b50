namespace EvvaFen
{
    /// <summary>
    /// Accounts.AccountType: a bank account is 2, as the reconciliation engine reads it; any other
    /// value is a ledger account.
    /// </summary>
    public enum EAccountTypes
    {
        BankAccount = 2
    }
}
