// Stand-in for the ArabicSupport text-shaping helper: the game's scripts only import its namespace
// (the game's languages are left-to-right), so the class is empty. Written from the game's calls.
namespace ArabicSupport
{
	public static class ArabicFixer
	{
	}
}
