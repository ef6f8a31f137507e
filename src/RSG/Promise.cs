namespace RSG
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// A value that arrives later, or an error in its place.
	/// </summary>
	public interface IPromise<PromisedT>
	{
		/// <summary>
		/// Runs onResolved with the value; the returned promise resolves with the same value.
		/// </summary>
		IPromise<PromisedT> Then(Action<PromisedT> onResolved);

		/// <summary>
		/// The returned promise resolves with what transform makes of the value.
		/// </summary>
		IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform);

		/// <summary>
		/// The returned promise follows the promise that onResolved starts.
		/// </summary>
		IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved);

		/// <summary>
		/// Runs onRejected with the error; the returned promise is still rejected, so later
		/// Then and Done steps are skipped.
		/// </summary>
		IPromise<PromisedT> Catch(Action<Exception> onRejected);

		/// <summary>
		/// Ends the chain: runs onResolved with the value; an error ends here.
		/// </summary>
		void Done(Action<PromisedT> onResolved);
	}

	/// <summary>
	/// Handlers run at once when the promise settles, or at once when added to a settled promise.
	/// </summary>
	public class Promise<PromisedT> : IPromise<PromisedT>
	{
		private enum PromiseState { Pending, Resolved, Rejected }

		private PromiseState state = PromiseState.Pending;
		private PromisedT value;
		private Exception rejection;
		private List<Action> handlers = new List<Action>();

		public void Resolve(PromisedT value)
		{
			if (state != PromiseState.Pending)
			{
				throw new InvalidOperationException("Attempt to resolve a promise that is already " + state);
			}
			this.value = value;
			Settle(PromiseState.Resolved);
		}

		public void Reject(Exception ex)
		{
			if (state != PromiseState.Pending)
			{
				throw new InvalidOperationException("Attempt to reject a promise that is already " + state);
			}
			rejection = ex;
			Settle(PromiseState.Rejected);
		}

		private void Settle(PromiseState newState)
		{
			state = newState;
			var settled = handlers;
			handlers = new List<Action>();
			foreach (var handler in settled)
			{
				handler();
			}
		}

		/// <summary>
		/// Calls onResolved or onRejected once the promise settles.
		/// </summary>
		private void OnSettled(Action<PromisedT> onResolved, Action<Exception> onRejected)
		{
			Action handler = () =>
			{
				if (state == PromiseState.Resolved) onResolved(value);
				else onRejected(rejection);
			};
			if (state == PromiseState.Pending) handlers.Add(handler);
			else handler();
		}

		/// <summary>
		/// A step of the chain: what onResolved throws rejects the next promise. Once the next
		/// promise has settled, what its own handlers throw goes on to the caller unchanged.
		/// </summary>
		private IPromise<ConvertedT> Chain<ConvertedT>(Action<PromisedT, Promise<ConvertedT>> onResolved, Action<Exception, Promise<ConvertedT>> onRejected)
		{
			var next = new Promise<ConvertedT>();
			OnSettled(v =>
			{
				try
				{
					onResolved(v, next);
				}
				catch (Exception ex) when (next.state == Promise<ConvertedT>.PromiseState.Pending)
				{
					next.Reject(ex);
				}
			}, ex => onRejected(ex, next));
			return next;
		}

		public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
		{
			return Chain<PromisedT>((v, next) => { onResolved(v); next.Resolve(v); }, (ex, next) => next.Reject(ex));
		}

		public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform)
		{
			return Chain<ConvertedT>((v, next) => next.Resolve(transform(v)), (ex, next) => next.Reject(ex));
		}

		public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved)
		{
			return Chain<ConvertedT>((v, next) =>
			{
				var started = onResolved(v);
				started.Catch(next.Reject);
				started.Done(next.Resolve);
			}, (ex, next) => next.Reject(ex));
		}

		public IPromise<PromisedT> Catch(Action<Exception> onRejected)
		{
			return Chain<PromisedT>((v, next) => next.Resolve(v), (ex, next) =>
			{
				try
				{
					onRejected(ex);
				}
				finally
				{
					next.Reject(ex);
				}
			});
		}

		public void Done(Action<PromisedT> onResolved)
		{
			OnSettled(onResolved, ex => { });
		}

		public static IPromise<PromisedT> Rejected(Exception ex)
		{
			var promise = new Promise<PromisedT>();
			promise.Reject(ex);
			return promise;
		}

		/// <summary>
		/// Resolves with every value, in order, once all resolve; rejects with the first error.
		/// </summary>
		public static IPromise<IEnumerable<PromisedT>> All(IEnumerable<IPromise<PromisedT>> promises)
		{
			var list = promises.ToList();
			var all = new Promise<IEnumerable<PromisedT>>();
			var results = new PromisedT[list.Count];
			var remaining = list.Count;
			var rejected = false;
			if (remaining == 0)
			{
				all.Resolve(results);
			}
			for (var i = 0; i < list.Count; i++)
			{
				var index = i;
				list[i].Catch(ex =>
				{
					if (!rejected)
					{
						rejected = true;
						all.Reject(ex);
					}
				});
				list[i].Done(v =>
				{
					results[index] = v;
					if (--remaining == 0 && !rejected) all.Resolve(results);
				});
			}
			return all;
		}
	}

	/// <summary>
	/// A promise waiting on a predicate (see PredicateWait).
	/// </summary>
	public interface IPendingPromise
	{
	}

	/// <summary>
	/// Time passed to a wait predicate (see PredicateWait).
	/// </summary>
	public struct TimeData
	{
	}
}
