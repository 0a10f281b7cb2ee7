/*
 * Five threads take turns through one AutoResetEvent: each waits, writes, sleeps five seconds,
 * then signals the next waiter.
 */
using System;
using System.Threading;

namespace AutoResetEventTest
{
    class Program
    {
        /// <summary>
        /// Starts signaled, so the first waiter passes at once; each passing wait resets it.
        /// </summary>
        static AutoResetEvent are = new AutoResetEvent(true);

        static void Main(string[] args)
        {
            for (int a = 0; a < 5; a++)
            {
                new Thread(WriteMethod).Start();
            }
            Console.ReadKey();
        }

        public static void WriteMethod()
        {
            Console.WriteLine("Thread {0} is waiting", Thread.CurrentThread.ManagedThreadId);
            are.WaitOne();
            Console.WriteLine("Thread {0} is writting", Thread.CurrentThread.ManagedThreadId);
            Thread.Sleep(5000);
            Console.WriteLine("Thread {0} has completed", Thread.CurrentThread.ManagedThreadId);
            // Without this Set, the remaining threads would block forever.
            are.Set();
        }
    }
}
