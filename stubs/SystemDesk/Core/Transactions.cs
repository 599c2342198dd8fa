// Stand-in for the host SystemDesk's user transactions and undo/redo manager (torneTec.SystemDesk.Core,
// torneTec.SystemDesk.Core.UndoRedo): transactions nest per thread; each finished outermost transaction that
// is not of type None becomes an undo step; consecutive undo steps can be merged into one.
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.UndoRedo;

namespace torneTec.SystemDesk.Core.Enumerations
{
    public enum UserTransactionType
    {
        None,
        NonAtomic,
        SystemDeskTransaction,
        OpenStack
    }
}

namespace torneTec.SystemDesk.Core
{

    public sealed class UserTransaction : IDisposable
    {
        internal UserTransaction(UserTransactionType type)
        {
            Type = type;
        }

        public Guid ID { get; } = Guid.NewGuid();

        public UserTransactionType Type { get; }

        public void Dispose() => UserTransactionManager.Finish(this);
    }

    public static class UserTransactionManager
    {
        [ThreadStatic]
        private static Stack<UserTransaction> open;

        private static Stack<UserTransaction> Open => open ??= new Stack<UserTransaction>();

        public static bool IsCurrentThreadInTransaction => Open.Count > 0;

        public static UserTransaction CreateTransaction(string name, string text, UserTransactionType type = UserTransactionType.NonAtomic, bool showProgress = true, bool cancelable = false)
        {
            var transaction = new UserTransaction(type);
            Open.Push(transaction);
            return transaction;
        }

        public static void ReportProgress(string text)
        {
        }

        /// <summary>A transaction with details for the log; one that cannot be undone leaves no undo step.</summary>
        public static UserTransaction CreateTransaction(string name, string text, UserTransactionType type, string details, bool canBeUndone)
            => CreateTransaction(name, text, canBeUndone ? type : UserTransactionType.None);

        internal static void Finish(UserTransaction transaction)
        {
            if (Open.Count == 0 || Open.Peek() != transaction)
            {
                return;
            }
            Open.Pop();
            if (Open.Count == 0 && transaction.Type != UserTransactionType.None)
            {
                UndoRedoManager.Instance.AddUndoStep(transaction.ID);
            }
        }
    }

    /// <summary>A layer that collects the results of features run inside it.</summary>
    public sealed class FeatureResultLayer : IDisposable
    {
        public static FeatureResultLayer Create() => new FeatureResultLayer();

        public void Dispose()
        {
        }
    }
}

namespace torneTec.SystemDesk.Core.UndoRedo
{
    public class UndoRedoManager
    {
        /// <summary>The result of a merge (the host names each result in two ways).</summary>
        public enum UndoRedoMergeResultEnum
        {
            AllTransactionsMerged = 0,
            MergeWasSuccessful = 0,
            RedoStackMergeWithNewstTransaction = 1,
            DisplayIdentifierModified = 1,
            UndoStackMergeWithOldestTransaction = 2,
            NothingHasBeenMerged = 2,
            NoTransactionsMerged = 3,
            NothingHasBeenChanged = 3
        }

        private readonly List<List<Guid>> undoSteps = new List<List<Guid>>();

        public static UndoRedoManager Instance { get; } = new UndoRedoManager();

        internal void AddUndoStep(Guid transaction) => undoSteps.Add(new List<Guid> { transaction });

        /// <summary>Merges the undo steps from the one holding <paramref name="oldest"/> up to the newest one holding <paramref name="newest"/>.</summary>
        public UndoRedoMergeResultEnum MergeLastUndoRedoSteps(Guid oldest, Guid newest)
        {
            var last = undoSteps.LastOrDefault();
            if (last == null || !last.Contains(newest))
            {
                return UndoRedoMergeResultEnum.NoTransactionsMerged;
            }
            var first = undoSteps.FindIndex(step => step.Contains(oldest));
            if (first < 0)
            {
                return UndoRedoMergeResultEnum.UndoStackMergeWithOldestTransaction;
            }
            var merged = undoSteps.Skip(first).SelectMany(step => step).ToList();
            undoSteps.RemoveRange(first, undoSteps.Count - first);
            undoSteps.Add(merged);
            return UndoRedoMergeResultEnum.AllTransactionsMerged;
        }
    }
}
