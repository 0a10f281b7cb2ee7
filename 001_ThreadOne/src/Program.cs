/*
 * Starts five threads that take one shared lock in turn, so they run one after another: each
 * prints its thread id, sleeps three seconds, throws and catches an exception, then releases the
 * lock.
 */
using System;
using System.Threading;

namespace Thread_One
{
    class Program
    {
        /// <summary>
        /// Shared by all five threads; only one holds it at a time, so the sleeps add up to about
        /// fifteen seconds.
        /// </summary>
        static object myLock = new object();

        static void Main(string[] args)
        {
            for(int a=0; a<5; a ++)
            {
                new Thread(DoWork).Start();
            }
            // make our console not exit.
            Console.ReadKey();
        }

        private static void DoWork()
        {
            try
            {
                Monitor.Enter(myLock);
                Console.WriteLine("Thread ID {0} Starting", Thread.CurrentThread.ManagedThreadId);
                // wait 3k milliseconds
                Thread.Sleep(3000);
                // Control goes through the catch and then the finally, so the lock is still
                // released.
                throw new Exception("exiting willingly");
            }
            
            catch(Exception exc)
            {
                Console.WriteLine("exception {0}", exc.Message);
            }
            finally
            {
                // regardless of anything you still need to release the lock.
                Monitor.Exit(myLock);
            }
        }

    }
}
