/*
 * Plain holder for a user's ID, name, icon ID, level and VIP level; the constructor starts every
 * field at zero or an empty name.
 */
namespace Dalmeria.Arrow.Menu.Common
{
	public class PersonBase
	{
		public PersonBase()
		{
			UserID = 0;
			Name = string.Empty;
			IconID = 0;
			Level = 0;
			VipLevel = 0;
		}


		public long UserID {
			get;
			set;
		}
		public string Name {
			get;
			set;
		}
		public int IconID {
			get;
			set;
		}
		public int Level {
			get;
			set;
		}
		public int VipLevel {
			get;
			set;
		}
	}
}
