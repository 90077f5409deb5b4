/*
 * Builds the app get_server_info request, sending a uuid, a version string and a platform id as
 * SendData, with an optional callback. The reply gives a client version, an update location, three
 * host names and two state enums.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageGetServerInfo : Message
{
	internal MessageGetServerInfo(MessageGetServerInfo.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/app/get_server_info";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string uuid = string.Empty;

		internal string version;

		/// <summary>
		/// Defaults to ClientType.Android unless the caller sets another value.
		/// </summary>
		internal ClientType platform_id = ClientType.Android;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal string client_version;

		internal string client_update_location;

		internal string hostname;

		internal string asset_bundle_hostname;

		internal string resources_hostname;

		internal MessageGetServerInfo.MessageReceiveData.MaintenanceState maintenance_state;

		internal MessageGetServerInfo.MessageReceiveData.FirstPlayState is_firstplay;

		/// <summary>
		/// Values follow declaration order, so Active is 0, Maintenance is 1 and
		/// MaintenanceDebugUser is 2. In FirstPlayState, NotFirstPlay is 0 and FirstPlay is 1.
		/// </summary>
		internal enum MaintenanceState
		{
			Active,
			Maintenance,
			MaintenanceDebugUser
		}

		internal enum FirstPlayState
		{
			NotFirstPlay,
			FirstPlay
		}
	}
}
