using UnityEngine;

namespace Dalmeria.Arrow.Utility.Asset
{
	/// <summary>
	/// One way of loading named assets for a group (asset bundles or Resources), made by
	/// AssetResourceObjectFactory.
	/// </summary>
	public interface IAssetResourceObject
	{
		bool IsBusy();
		void RequestLoad( AssetCacheManager.GroupID group_id, string name, string path, bool skip_error );
		void RequestUnload( AssetCacheManager.GroupID group_id, string name, bool is_force, float delay_time );
		Object GetObject( string name );
		T GetContent<T>( string name ) where T : UnityEngine.Object;
	}
}
