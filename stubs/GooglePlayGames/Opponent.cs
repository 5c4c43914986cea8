// Stands in for the other player's device: a person taps these to play the opponent of a two-player battle.
using System;
using System.Buffers.Binary;
using UnityEngine;

namespace GooglePlayGames
{
	public class Opponent : MonoBehaviour
	{
		static RealTimeClient rt => PlayGamesPlatform.Instance.RealTime;

		// Sends back, as the opponent's castle, the last castle message we sent.
		public void sendCastle()
		{
			byte[] m = rt.sent.FindLast(d => d.Length > 0 && d[0] == 3);
			if (m != null)
				rt.deliver(m);
		}

		public void start() { rt.deliver(new byte[] { 0 }); }

		public void score(int value) { rt.deliver(msg(2, value)); }

		public void end(int value) { rt.deliver(msg(1, value)); }

		public void leave() { rt.opponentLeaves(); }

		static byte[] msg(byte type, int value)
		{
			byte[] m = new byte[type == 1 ? 9 : 5];
			m[0] = type;
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(m, 1, 4), value);
			return m;
		}
	}
}
