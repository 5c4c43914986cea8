/*
 * Holds a serializable class in the NauticalLife namespace that has no fields.
 */
namespace NauticalLife
{
	[System.Serializable]
	public class Reward
	{
	}
}
