// Stand-in for Google Play Games real-time multiplayer: an in-process room with one opponent played by the host.
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public RealTimeClient RealTime { get; } = new RealTimeClient();
	}

	public class RealTimeClient
	{
		public readonly Participant opponent = new Participant("opponent", "Opponent");
		public List<byte[]> sent = new List<byte[]>();
		public RealTimeMultiplayerListener listener;
		Participant self;
		readonly List<Participant> room = new List<Participant>();

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
		{
			CreateQuickGame(minOpponents, maxOpponents, variant, 0, listener);
		}

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, ulong exclusiveBitMask, RealTimeMultiplayerListener listener)
		{
			this.listener = listener;
			self = new Participant(SaveCloud.localId(), SaveCloud.localName());
			room.Clear();
			room.Add(self);
			room.Add(opponent);
			// Connects at once, inside this call, to a room of the local player and the fixed
			// opponent, whatever the counts or variant; the Play Games plugin reports the
			// connection later, after matchmaking.
			listener.OnRoomConnected(true);
		}

		public void SendMessage(bool reliable, string participantId, byte[] data)
		{
			if (participantId == opponent.ParticipantId && room.Contains(opponent))
			{
				sent.Add(data);
				// The opponent's device sees the type and the first int (castle id, score).
				System.Console.WriteLine("[realtime] sent " + data[0] + (data.Length >= 5 ? " " + System.BitConverter.ToInt32(data, 1) : ""));
			}
		}

		public List<Participant> GetConnectedParticipants()
		{
			return new List<Participant>(room);
		}

		public Participant GetSelf()
		{
			return self ?? new Participant(SaveCloud.localId(), SaveCloud.localName());
		}

		public void LeaveRoom()
		{
			room.Clear();
			if (listener != null)
				listener.OnLeftRoom();
		}

		// Host calls: play the opponent.
		public void deliver(byte[] data)
		{
			listener.OnRealTimeMessageReceived(true, opponent.ParticipantId, data);
		}

		public void opponentLeaves()
		{
			room.Remove(opponent);
			if (listener != null)
				listener.OnParticipantLeft(opponent);
		}
	}
}
