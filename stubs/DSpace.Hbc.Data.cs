// Stand-in for the maker's Hbc data access library (DSpace.Hbc.Data), which can't be had here.
// Only the members that Program.Main calls; it keeps what it is given and does nothing else.
using System;

namespace DSpace.Hbc.Data.Helpers.Initialization
{
    /// <summary>
    /// Stand-in for the pre-initialization of the data access components.
    /// </summary>
    public static class BasicInitialization
    {
        /// <summary>
        /// The stand-in has nothing to prepare.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}

namespace DSpace.Hbc.Data.Kernel
{
    /// <summary>
    /// Stand-in for the data kernel: keeps the functors that decide on transactions from threads.
    /// </summary>
    public static class DataKernel
    {
        private static Func<bool> onMultipleReadTransactionFromThread = null;
        private static Func<bool> onConcurrentWriteTransactionFromThread = null;

        public static void SetOnMultipleReadTransactionFromThreadFunctor(Func<bool> functor)
        {
            onMultipleReadTransactionFromThread = functor;
        }

        public static void SetOnConcurrentWriteTransactionFromThreadFunctor(Func<bool> functor)
        {
            onConcurrentWriteTransactionFromThread = functor;
        }
    }
}
