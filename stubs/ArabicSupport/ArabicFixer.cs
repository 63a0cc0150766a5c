// Stand-in for the ArabicSupport text-shaping helper: the game's languages are left-to-right, so
// text is returned unchanged. Written from the game's calls.
namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string text)
		{
			return text;
		}
	}
}
