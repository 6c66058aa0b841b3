/*
 * Creates a background thread, so it does not keep the process alive, with the given apartment and
 * stack size, then starts it. Both overloads go through Prepare before Start, because the
 * apartment state can only be set on a thread not yet started.
 */
using System.Threading;

namespace QuavoLix.Classes
{
    /// <summary>
    /// Starts work on a background thread with the given apartment and stack size (0 for the
    /// default).
    /// </summary>
    internal static class ThreadManager
    {
        internal static Thread Start(ThreadStart start, ApartmentState apartment, int maxStackSize)
        {
            Thread thread = Prepare(new Thread(start, maxStackSize), apartment);
            thread.Start();
            return thread;
        }

        internal static Thread Start(ParameterizedThreadStart start, ApartmentState apartment, int maxStackSize, object parameter)
        {
            Thread thread = Prepare(new Thread(start, maxStackSize), apartment);
            thread.Start(parameter);
            return thread;
        }

        private static Thread Prepare(Thread thread, ApartmentState apartment)
        {
            thread.IsBackground = true;
            thread.SetApartmentState(apartment);
            return thread;
        }
    }
}
