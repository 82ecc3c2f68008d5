// Stand-in for UnityScript's runtime library: only the member that the scripts call.
namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value);
		}
	}
}
