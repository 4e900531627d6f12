using System;
using Intuit.Jalrato.Map.HelpSystem.HelpInterfaces;
using System.Runtime.InteropServices;
namespace Intuit.Jalrato.Map.HelpSystem
{
    /// <summary>
    /// COMVisible False because HelpSystemClient is not exposed externally and there is no need to get it
    /// from the DataStore via the old COM registration methods.
    /// </summary>
    [ComVisible(false)]
    public partial class HelpSystemClient : IHelpSystemClient, IDisposable
	{
		private HelpSystem mHelpSystem;
		private IHelpSystemClient realClient;
		private bool disposed;
        public HelpSystemClient(HelpSystem helpSystem)
        {
            mHelpSystem = helpSystem;
        }
        ~HelpSystemClient()
        {
            Dispose(true);
        }
		/// <summary>
		/// Short term workaround to heterogenous GUI support.  To be generalized later.
		/// Creates a not-subscription client for the local HelpSystem but forwards client activity
		/// to the supplied client.
		/// </summary>
		/// <param name="realClient">The help client - assumed here to be subscription - that your
		/// calls will be forwarded to.</param>
		public HelpSystemClient(IHelpSystemClient realClient)
		{
			// A null argument leaves realClient unset, so every forwarding method becomes a no-op
			// until Init supplies a client.
			if (null != realClient)
			{
				this.realClient = realClient;
			}
		}
		/// <summary>
		/// Short term workaround to heterogenous GUI support.  To be generalized later.
		/// HelpSystem needs to stay dependency free so there IS NO base IHelpSystem.  Any client creation
		/// and configuration requires instancing a HelpSystemClient.  This consumes extra resources if the
		/// client will never be used.  It also deocuplates HelpSystem a bit.  Every IHelpSystemClient
		/// instance will be configured to the Client GUI implementation according to the GUI manager.
		/// However, there is no way to know what the implementation should be unless you Get an instance
		/// from the DataStore and it's constructor takes it's parent HelpSystem parameter.  So Init is
		/// provided eliminates the overhead of an internal case of a manager client instance.
		/// </summary>
		/// <param name="realClient"></param>
		public void Init(IHelpSystemClient realClient)
		{
			// Replaces any earlier client; passing null turns forwarding off.
			this.realClient = realClient;
		}
		private void EmergencyShutdown()
		{
			// A forwarding client has no help system: it only lets go of its own client.
			if (null == mHelpSystem)
			{
				Dispose();
				return;
			}
			// The client is released before the help system is disposed, so the release still runs
			// against a live help system.
			mHelpSystem.ReleaseClient();
			mHelpSystem.Dispose();
		}

		#region IHelpSystemClient Members
		/// <summary>
		/// Allows the viewer to convey its window position to the client,
		/// so that the client can maintain its own window at the correct location.
		/// Subscription mode only.
		/// </summary>
		public void ViewerPositionChanged(int x, int y, int width, int height, FrameWindowState state, bool slide)
		{
			// With no client the notification is silently dropped.
			if (null != realClient)
			{
				try
				{
					realClient.ViewerPositionChanged(x, y, width, height, 
						state, slide);
				}
				catch(COMException)
				{
					// Only COM and cast failures trigger shutdown and are swallowed; any other
					// exception type propagates to the viewer unchanged.
					EmergencyShutdown();
				}
				catch(InvalidCastException)
				{
					EmergencyShutdown();
				}
			}
		}

		/// <summary>
		/// Called by GetStringValue from within the Viewer.  This method
		/// allows the the client to set string values within the Viewer
		/// by accepting string and object.
		/// </summary>
		/// <param name="command">Because of the poor Enum/type marshalling
		/// the HelpCommands enum is not used; but values should be constrained
		/// to the HelpCommands values.</param>
		/// <param name="blocked">Set to true if the HelpSystem slims and
		/// block modal feature will take place.</param>
		 public void SetStringValue(string command, out bool blocked)
		{
			// Out parameters must be assigned on every path, so false is the answer when there is
			// no client or the call fails.
			blocked = false;
			if (null != realClient)
			{
				try
				{
					// A local receives the result so that blocked is only overwritten once the
					// call returns normally; after a caught failure it stays false.
					bool isBlocked;
					realClient.SetStringValue(command, out isBlocked);
					blocked = isBlocked;
				}
				catch(COMException)
				{
					EmergencyShutdown();
				}
				catch(InvalidCastException)
				{
					EmergencyShutdown();
				}
			}
		}
		/// <summary>
		/// Called by the Viewer to see if the client in the one presently in use.
		/// </summary>
		/// <param name="value">true == subscription client; false == not subscription client</param>
		public void IsSubscription(out bool value)
		{
			// As in SetStringValue, false is reported when no client is set or the call fails.
			value = false;
			if (null != realClient)
			{
				try
				{
					bool isSubscription;
					realClient.IsSubscription(out isSubscription);
					value = isSubscription;
				}
				catch(COMException)
				{
					EmergencyShutdown();
				}
				catch(InvalidCastException)
				{
					EmergencyShutdown();
				}
			}
		}
		
		/// <summary>
		/// Allows the viewer to convey a close message to the client.
		/// The client may then send a StringValue command back to 
		/// help viewer to remove any custom snippets, or tell help viewer
		/// to reload a page.
		/// </summary>
		public void ViewerClosed()
		{
			if (null != realClient)
			{
				try
				{
					realClient.ViewerClosed();
				}
				catch(COMException)
				{
					EmergencyShutdown();
				}
				catch(InvalidCastException)
				{
					EmergencyShutdown();
				}
			}
		}

		#endregion
		#region IDisposable Members
		private void Dispose(bool disposing)
		{
			// Guarded so repeated Dispose calls, or the finalizer after Dispose, do nothing
			// further.
			if (false == disposed)
			{
				if (disposing && null != realClient)
				{
					// Only the reference is dropped; the client object itself is not disposed
					// here.
					realClient = null;
				}
			}
			disposed = true;
		}
		public void Dispose()
		{
			Dispose(true);
			// Dispose has already run, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
