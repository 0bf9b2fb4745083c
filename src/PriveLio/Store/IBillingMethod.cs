/*
 * Declares a disposable billing backend; results of initialization, purchase and restore arrive
 * through callbacks.
 */
using System;

namespace PriveLio.Store
{
	public interface IBillingMethod : IDisposable
	{
		void Initialize(System.Action<string> callback);
		void Dispose();
		void Purchase(string productIdentifier, bool consumable, System.Action<string> callback);
		void RestoreAllTransactions(System.Action<string[]> callback);
        void OpenStore(string storeParam = null, bool reviewPage = false);
        void SearchStore(string keyword);
	}
}
