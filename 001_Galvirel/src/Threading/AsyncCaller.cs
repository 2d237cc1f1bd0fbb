using System;
using System.Threading;
using System.Reflection;

namespace Galvirel.Threading
{
	#region AsyncCaller
	/// <summary>
	/// Implements Delegate calling using asynchrounous call.
	/// If there is no attached event procedure to the result, no exception call is notified.
	/// </summary>
	public class AsyncCaller
	{
		public class AsyncCallResultEventArgs
		{
			public AsyncCallResultEventArgs(MethodInfo method, object target, object result, bool isException)
			{
				this.Method = method;
				this.Target = target;
				this.IsException = isException;
				this.Result = result;
				// ResultType is null when the method returns null or void.
				this.ResultType = result != null ? result.GetType() : null;
			}
			public MethodInfo Method;
			public object Target;
			public bool IsException;
			public object Result;
			public Type ResultType;
		}
		#region Members
		///<value>Static member holding all threads created by AsyncCaller instances</value>
		static ThreadCollection allthreads = new ThreadCollection();
		///<value>Holds all the threads that have been created by the AsyncCaller</value>
		public static ThreadCollection Threads
		{
			get
			{return allthreads;}
		}

		public delegate void AsyncCallResultEventHandler(object sender, AsyncCallResultEventArgs e);
		public delegate void AsyncStart();
		public event AsyncCallResultEventHandler Result;
		MethodInfo _methodInfo;
		object target;
		object[] parameters;
		Thread thread;
		#endregion Members
		#region Properties
			/// <summary>
			/// Exposes that read-only member to the client
			/// method for reading
			/// </summary>
			///<value>Method called</value>
		public MethodInfo Method
		{
			get
			{return _methodInfo;}
		}
		public object Target
		{
			get { return target;}
		}
		public Thread Thread
		{
			get{return thread;}
		}
		#endregion Properties
		/// <summary>
		/// The thread is created but not started, and it is registered in the shared static list,
		/// which this class never shrinks.
		/// </summary>
		public AsyncCaller(MethodInfo method, object target, params object[] parameters)
		{
			this._methodInfo = method;
			this.target = target;
			this.parameters = parameters;
			thread = new Thread(new ThreadStart(this.__AsyncCall));
			lock(allthreads)
				Threads.Add(thread);
		}

		public AsyncCaller(Delegate _delegate, params object[] parameters)
		{
			this._methodInfo = _delegate.Method;
			this.target = _delegate.Target;
			this.parameters = parameters;
			thread = new Thread(new ThreadStart(this.__AsyncCall));
			lock(allthreads)
				Threads.Add(thread);
		}

		/// <summary>
		/// The private function that is being proxied to the result
		/// </summary>
		private void __AsyncCall()
		{
			bool returned = false;
			try
			{

				// Runs on the worker thread, so Result handlers also run there and must marshal to
				// the UI thread themselves.
				object _result = Method.Invoke(Target, BindingFlags.InvokeMethod, null, parameters, System.Globalization.CultureInfo.CurrentCulture);
				returned = true;
				if(Result != null)
					Result(this, new AsyncCallResultEventArgs(Method, Target, _result, false));
			} catch (Exception e)
			{
				// Only the method's own exception is reported; one thrown by a Result handler is not
				// reported to the handlers again as if the method had failed.
				if(Result != null && !returned)
					Result(this, new AsyncCallResultEventArgs(Method, Target, e, true));
			}
		}

		public static AsyncCaller ExecAsyncMethod(MethodInfo method, object target, bool autoStart, params object[] paramList)
		{
			// create the worker
			AsyncCaller asyncer = new AsyncCaller(method, target, paramList);
			// start the worked in it's own thread
			// When autoStart is false, the caller must start Thread once. Starting it twice throws
			// ThreadStateException.
			if(autoStart)
				asyncer.Thread.Start();
			return asyncer;
		}

		public static AsyncCaller ExecAsyncMethod(Delegate _delegate, bool autoStart, params object[] paramList)
		{
			// create the worker
			AsyncCaller asyncer = new AsyncCaller(_delegate, paramList);
			// start the worked in it's own thread
			if(autoStart)
				asyncer.Thread.Start();
			return asyncer;
		}
	}
	#endregion AsyncCaller
}
