// Stand-in for UnityToolbag's SortableArray attribute: an editor-only marker on list fields;
// it has no effect at run time. Written from the game's calls.
namespace UnityToolbag
{
	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = false)]
	public sealed class SortableArrayAttribute : System.Attribute
	{
	}
}
