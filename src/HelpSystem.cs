using System;
namespace Intuit.Jalrato.Map.HelpSystem
{
	/// <summary>
	/// The help system: hands out its one HelpSystemClient and releases it.
	/// </summary>
	public class HelpSystem : IDisposable
	{
		private HelpSystemClient mClient;
		private bool mDisposed;

		/// <summary>
		/// Returns the client, created with this help system as its parent on first call.
		/// </summary>
		public HelpSystemClient GetClient()
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException(nameof(HelpSystem));
			}
			if (null == mClient)
			{
				mClient = new HelpSystemClient(this);
			}
			return mClient;
		}
		/// <summary>
		/// Disposes the client and lets go of it; a later GetClient makes a new one.
		/// </summary>
		public void ReleaseClient()
		{
			if (null != mClient)
			{
				mClient.Dispose();
				mClient = null;
			}
		}
		public void Dispose()
		{
			ReleaseClient();
			mDisposed = true;
		}
	}
}
