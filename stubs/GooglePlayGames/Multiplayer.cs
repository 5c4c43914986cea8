// Stand-in for the Google Play Games real-time multiplayer types (Participant, listener interface).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// Keeps only an id and a display name; the plugin's Participant also carries a status and a
	/// player.
	/// </summary>
	public class Participant
	{
		public string ParticipantId { get; private set; }
		public string DisplayName { get; private set; }

		public Participant(string id, string displayName) { ParticipantId = id; DisplayName = displayName; }
	}

	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}
}
