// Stand-in for the host SystemDesk's user transactions (torneTec.SystemDesk.Core): the in-memory model has no
// undo stack, so a transaction is a scope that changes nothing.
namespace torneTec.SystemDesk.Core.Enumerations
{
    public enum UserTransactionType
    {
        SystemDeskTransaction
    }
}

namespace torneTec.SystemDesk.Core
{
    using torneTec.SystemDesk.Core.Enumerations;

    public static class UserTransactionManager
    {
        public static IDisposable CreateTransaction(string name, string text, UserTransactionType type, string details, bool canBeUndone) => new Transaction();

        private sealed class Transaction : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
