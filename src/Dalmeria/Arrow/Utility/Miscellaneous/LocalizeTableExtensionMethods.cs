namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public static class LocalizeTableExtensionMethods
	{
		/// <summary>
		/// The localised text of a text id, as LocalizeTable.GetText.
		/// </summary>
		public static string GetText(this string text_id)
		{
			return LocalizeTable.GetText(text_id);
		}
	}
}
