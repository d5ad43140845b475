using System.Collections.Generic;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	/// <summary>
	/// A (kind, level) pair that compares by value, so a list of pairs can be made distinct.
	/// </summary>
	public class xv<T1, T2>
	{
		public readonly T1 kind;
		public readonly T2 lv;

		public xv(T1 kind, T2 lv)
		{
			this.kind = kind;
			this.lv = lv;
		}

		public override bool Equals(object obj)
		{
			var other = obj as xv<T1, T2>;
			return other != null && EqualityComparer<T1>.Default.Equals(kind, other.kind) && EqualityComparer<T2>.Default.Equals(lv, other.lv);
		}

		public override int GetHashCode()
		{
			return EqualityComparer<T1>.Default.GetHashCode(kind) * 31 + EqualityComparer<T2>.Default.GetHashCode(lv);
		}
	}
}
