// Stand-in for the runtime helpers of Boo and UnityScript, which the converted scripts call (Boo.Lang
// is not served by NuGet).
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, object right) => left + right;
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value);
	}
}
