// Stand-in for the runtime helpers of the engine's older script language (Boo.Lang), which no registry serves.
using System;
using System.Linq;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static string op_Addition (string text, object value) => text + value;
		public static bool EqualityOperator (object a, object b) =>
			a is Array x && b is Array y ? x.Cast<object>().SequenceEqual(y.Cast<object>()) : Equals(a, b);
	}
}
