// Stand-in for the Boo runtime (Boo.Lang.dll) that UnityScript conversions call: string concatenation.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
