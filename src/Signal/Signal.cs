/*
 * Event broadcasters for zero to three arguments that call registered callbacks on demand. Each
 * class keeps two lists, created on first add: persistent listeners and one-shot listeners. The
 * static AddAction and RemoveAction in the non-generic Signal do the list work for all four
 * classes. Dispatch calls the persistent listeners in the order they were added, then the one-shot
 * listeners, and then drops the one-shot list.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.Signal {
	public class Signal {
		private List<Action> list;
		private List<Action> listOnce;

		/// <summary>
		/// Creates the list through ref on first use and skips an item already present by Equals;
		/// delegates compare equal when target and method match, so adding the same handler twice
		/// still yields one call per Dispatch.
		/// </summary>
		static internal void AddAction<I>(ref List<I> listI, I item) {
			if(listI == null) {
				listI = new List<I>();
			}

			for(var i = 0; i < listI.Count; i++) {
				if(listI[i].Equals(item)) {
					return;
				}
			}

			listI.Add(item);
		}

		/// <summary>
		/// Removes only the first equal entry; a list never created makes this a no-op.
		/// </summary>
		static internal void RemoveAction<I>(List<I> listI, I item) {
			if(listI != null) {
				for(var i = 0; i < listI.Count; i++) {
					if(listI[i].Equals(item)) {
						listI.RemoveAt(i);
						break;
					}
				}
			}
		}

		public void AddOnce(Action callback) {
			AddAction<Action>(ref listOnce, callback);
		}

		public void RemoveOnce(Action callback) {
			RemoveAction<Action>(listOnce, callback);
		}

		public void AddListener(Action callback) {
			AddAction<Action>(ref list, callback);
		}

		public void RemoveListener(Action callback) {
			RemoveAction<Action>(list, callback);
		}

		/// <summary>
		/// Persistent listeners run before one-shot listeners, each group in insertion order.
		/// </summary>
		public void Dispatch() {
			if(list != null) {
				for(var i = 0; i < list.Count; i++) {
					list[i]();
				}
			}
			if(listOnce != null) {
				for(var i = 0; i < listOnce.Count; i++) {
					listOnce[i]();
				}
			}
			// Dropping the list makes one-shot listeners fire a single time; the next AddOnce
			// creates a fresh list.
			listOnce = null;
		}
	}

	/// <summary>
	/// Same scheme as Signal, with the argument passed to every listener; the generic variants
	/// reuse Signal's static list helpers.
	/// </summary>
	public class Signal<T> {
		private List<Action<T>> list;
		private List<Action<T>> listOnce;

		public void AddOnce(Action<T> callback) {
			Signal.AddAction<Action<T>>(ref listOnce, callback);
		}

		public void RemoveOnce(Action<T> callback) {
			Signal.RemoveAction<Action<T>>(listOnce, callback);
		}

		public void AddListener(Action<T> callback) {
			Signal.AddAction<Action<T>>(ref list, callback);
		}

		public void RemoveListener(Action<T> callback) {
			Signal.RemoveAction<Action<T>>(list, callback);
		}

		public void Dispatch(T t) {
			if(list != null) {
				for(var i = 0; i < list.Count; i++) {
					list[i](t);
				}
			}
			if(listOnce != null) {
				for(var i = 0; i < listOnce.Count; i++) {
					listOnce[i](t);
				}
			}
			listOnce = null;
		}
	}

	public class Signal<T, U> {
		private List<Action<T, U>> list;
		private List<Action<T, U>> listOnce;

		public void AddOnce(Action<T, U> callback) {
			Signal.AddAction<Action<T, U>>(ref listOnce, callback);
		}

		public void RemoveOnce(Action<T, U> callback) {
			Signal.RemoveAction<Action<T, U>>(listOnce, callback);
		}

		public void AddListener(Action<T, U> callback) {
			Signal.AddAction<Action<T, U>>(ref list, callback);
		}

		public void RemoveListener(Action<T, U> callback) {
			Signal.RemoveAction<Action<T, U>>(list, callback);
		}

		public void Dispatch(T t, U u) {
			if(list != null) {
				for(var i = 0; i < list.Count; i++) {
					list[i](t, u);
				}
			}
			if(listOnce != null) {
				for(var i = 0; i < listOnce.Count; i++) {
					listOnce[i](t, u);
				}
			}
			listOnce = null;
		}
	}

	public class Signal<T, U, V> {
		private List<Action<T, U, V>> list;
		private List<Action<T, U, V>> listOnce;

		public void AddOnce(Action<T, U, V> callback) {
			Signal.AddAction<Action<T, U, V>>(ref listOnce, callback);
		}

		public void RemoveOnce(Action<T, U, V> callback) {
			Signal.RemoveAction<Action<T, U, V>>(listOnce, callback);
		}

		public void AddListener(Action<T, U, V> callback) {
			Signal.AddAction<Action<T, U, V>>(ref list, callback);
		}

		public void RemoveListener(Action<T, U, V> callback) {
			Signal.RemoveAction<Action<T, U, V>>(list, callback);
		}

		public void Dispatch(T t, U u, V v) {
			if(list != null) {
				for(var i = 0; i < list.Count; i++) {
					list[i](t, u, v);
				}
			}
			if(listOnce != null) {
				for(var i = 0; i < listOnce.Count; i++) {
					listOnce[i](t, u, v);
				}
			}
			listOnce = null;
		}
	}
}
