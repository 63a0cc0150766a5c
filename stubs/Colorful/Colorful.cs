// Stand-in for the Colorful image-effects package's vintage filter: the filter choice and amount
// are kept as plain component data; nothing is drawn. Written from the game's calls.
using UnityEngine;

namespace Colorful
{
	public class Vintage : MonoBehaviour
	{
		public enum InstragramFilter
		{
			Normal,
			_1977,
			Willow,
			Vintage2,
		}
	}

	public class VintageFast : MonoBehaviour
	{
		public Vintage.InstragramFilter Filter = Vintage.InstragramFilter.Normal;
		public float Amount = 1f;
	}
}
