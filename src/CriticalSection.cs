/*
 * Wraps Monitor locking on this instance; TryEnter returns immediately, and Leave needs the
 * entering thread.
 */
using System.Threading;

 public class CriticalSection {
  public CriticalSection() { }
        public void Enter() { System.Threading.Monitor.Enter(this); }
        public bool TryEnter() { return System.Threading.Monitor.TryEnter(this); }
      public void Leave() { System.Threading.Monitor.Exit(this); }
 }
