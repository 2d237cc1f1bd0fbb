/*
 * Tests AsyncCaller and ThreadCollection. AsyncCaller wraps a method or delegate in a thread of
 * its own, registers that thread in the static AsyncCaller.Threads collection, and reports the
 * outcome through its Result event. ThreadCollection refuses duplicate threads. Twice and Fail are
 * public statics so that reflection can find them by name. RunAndWait attaches its handler before
 * starting the thread, because a result raised with nobody listening would be lost.
 */
using System;
using System.Threading;
using Galvirel.Threading;
using Xunit;

namespace Galvirel.Tests
{
	public class ThreadingTests
	{
		public static int Twice(int n)
		{
			return n * 2;
		}

		public static int Fail()
		{
			throw new InvalidOperationException("broken");
		}

		static AsyncCaller.AsyncCallResultEventArgs RunAndWait(AsyncCaller caller)
		{
			AsyncCaller.AsyncCallResultEventArgs result = null;
			caller.Result += delegate (object sender, AsyncCaller.AsyncCallResultEventArgs e) { result = e; };
			caller.Thread.Start();
			// Joining with a timeout stops a hung call from stalling the run. The result is read
			// only after the thread has ended.
			Assert.True(caller.Thread.Join(5000));
			return result;
		}

		[Fact]
		public void AMethodRunsOnItsOwnThreadAndRaisesItsResult()
		{
			// The call has no target object and does not start automatically. Only the thread is
			// built, and 21 is the argument passed to Twice.
			AsyncCaller caller = AsyncCaller.ExecAsyncMethod(typeof(ThreadingTests).GetMethod("Twice"), null, false, 21);

			AsyncCaller.AsyncCallResultEventArgs result = RunAndWait(caller);

			Assert.False(result.IsException);
			Assert.Equal(42, result.Result);
			Assert.Equal(typeof(int), result.ResultType);
			Assert.Equal("Twice", result.Method.Name);
			// Creating the caller is enough to register its thread in the shared static
			// collection.
			Assert.True(AsyncCaller.Threads.Contains(caller.Thread));
		}

		[Fact]
		public void AResultHandlerThatThrowsIsNotToldThatTheMethodFailed()
		{
			AsyncCaller caller = AsyncCaller.ExecAsyncMethod(typeof(ThreadingTests).GetMethod("Twice"), null, false, 21);
			int calls = 0;
			// The handler throws only on its first call. A single call in total shows that the
			// handler's exception is not raised again as a failed result.
			caller.Result += delegate (object sender, AsyncCaller.AsyncCallResultEventArgs e)
			{
				if (++calls == 1)
					throw new InvalidOperationException("handler");
			};

			caller.Thread.Start();

			Assert.True(caller.Thread.Join(5000));
			Assert.Equal(1, calls);
		}

		[Fact]
		public void CallersMadeOnSeveralThreadsAtOnceAreAllRegistered()
		{
			Action nothing = delegate { };
			Exception failed = null;
			Thread[] makers = new Thread[4];
			// Threads is static and shared by every test, so the count is checked relative to its
			// starting value.
			int before = AsyncCaller.Threads.Count;
			for (int i = 0; i < makers.Length; i++)
			{
				makers[i] = new Thread(delegate ()
				{
					try
					{
						for (int n = 0; n < 1000; n++)
							new AsyncCaller(nothing);
					}
					catch (Exception e)
					{
						failed = e;
					}
				});
			}

			foreach (Thread maker in makers)
				maker.Start();
			foreach (Thread maker in makers)
				maker.Join();

			Assert.Null(failed);
			// All 4000 new threads must land in the collection, with none lost to concurrent adds.
			Assert.Equal(before + 4000, AsyncCaller.Threads.Count);
		}

		[Fact]
		public void ADelegateThatThrowsRaisesTheExceptionAsItsResult()
		{
			Func<int> fail = Fail;
			AsyncCaller caller = AsyncCaller.ExecAsyncMethod(fail, false);

			AsyncCaller.AsyncCallResultEventArgs result = RunAndWait(caller);

			Assert.True(result.IsException);
			Exception thrown = Assert.IsAssignableFrom<Exception>(result.Result);
			// The result is the wrapper exception from the invocation, and the exception Fail
			// threw sits in its InnerException.
			Assert.IsType<InvalidOperationException>(thrown.InnerException);
		}

		[Fact]
		public void AutoStartRunsTheCallAtOnce()
		{
			ManualResetEvent done = new ManualResetEvent(false);
			Action signal = delegate { done.Set(); };

			AsyncCaller.ExecAsyncMethod(signal, true);

			Assert.True(done.WaitOne(5000));
		}

		[Fact]
		public void ThreadCollectionRefusesAThreadItHas()
		{
			Thread a = new Thread(delegate () { });
			Thread b = new Thread(delegate () { });
			ThreadCollection threads = new ThreadCollection(new[] { a });

			// AddRange adds b and then throws at the duplicate a. b stays, so Count is 2 and b is
			// at index 1.
			Assert.Throws<ArgumentException>(() => threads.AddRange(new[] { b, a }));
			Assert.Equal(2, threads.Count);
			Assert.Equal(1, threads.IndexOf(b));
			Assert.Throws<ArgumentException>(() => new ThreadCollection(new[] { a, a }));
		}
	}
}
