using UnityEngine;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Utility.Effect
{
	/// <summary>
	/// Resident effect manager: keeps the effect data sets by identifier ("B_COM", "B_STG" ...),
	/// creates effects from them, and shows, pauses and layers the live effects by management type.
	/// </summary>
	public class EffectManager : MonoBehaviour
	{
		/// <summary>
		/// Identifier of the shared effect set that Ready loads.
		/// </summary>
		public const string COMMON_IDENTIFIER = "B_COM";
		private const string COMMON_EFFECT_PATH = "Effect/B_COM";

		private class EffectData
		{
			public EffectSettings settings;
			public bool is_resident;
			public bool unload_request;
		}

		static private EffectManager s_instance = null;

		private Dictionary<string, EffectData> m_data_dic = new Dictionary<string, EffectData>();
		private LinkedList<EffectPlayer>[] m_player_list;
		private bool[] m_pause = new bool[(int)EffectPlayer.ManagementType.NUM];
		private bool[] m_disp = new bool[(int)EffectPlayer.ManagementType.NUM];
		private int[] m_layer = new int[(int)EffectPlayer.ManagementType.NUM];

		void Awake()
		{
			s_instance = this;
			m_player_list = new LinkedList<EffectPlayer>[(int)EffectPlayer.ManagementType.NUM];
			for ( int i = 0; i < m_player_list.Length; ++i )
			{
				m_player_list[i] = new LinkedList<EffectPlayer>();
				m_disp[i] = true;
				m_layer[i] = -1;
			}
		}

		void Update()
		{
			// Data sets whose scene object is gone, or whose unload was asked for, go once none of
			// their effects is alive.
			List<string> remove_list = null;
			foreach ( var pair in m_data_dic )
			{
				bool lost = !pair.Value.is_resident && pair.Value.settings == null;
				if ( lost || ( pair.Value.unload_request && !isUsed( pair.Value.settings ) ) )
				{
					if ( remove_list == null ) { remove_list = new List<string>(); }
					remove_list.Add( pair.Key );
				}
			}
			if ( remove_list != null )
			{
				foreach ( string identifier in remove_list ) { m_data_dic.Remove( identifier ); }
			}
		}

		//--------------------------------------------------------------------------------------------
		// データ

		/// <summary>
		/// Loads the shared effect set once the downloaded data is in place.
		/// </summary>
		static public void Ready()
		{
			if ( s_instance == null || IsLoaded( COMMON_IDENTIFIER ) ) { return; }
			GameObject prefab = Resources.Load<GameObject>( COMMON_EFFECT_PATH );
			EffectSettings settings = prefab != null ? prefab.GetComponent<EffectSettings>() : null;
			if ( settings != null )
			{
				SetEffectData( settings, COMMON_IDENTIFIER, true );
			}
		}

		/// <summary>
		/// Registers a data set under an identifier. A resident set stays until UnLoadRequest; the
		/// others also go when their settings object is destroyed.
		/// </summary>
		static public void SetEffectData( EffectSettings settings, string identifier, bool is_resident )
		{
			if ( s_instance == null || settings == null ) { return; }
			settings.DataBuild();
			var data = new EffectData();
			data.settings = settings;
			data.is_resident = is_resident;
			s_instance.m_data_dic[identifier] = data;
		}

		static public bool IsLoaded( string identifier )
		{
			return s_instance != null && s_instance.m_data_dic.ContainsKey( identifier );
		}

		/// <summary>
		/// The set stays loaded (IsLoaded true) until its last effect is gone.
		/// </summary>
		static public void UnLoadRequest( string identifier )
		{
			EffectData data;
			if ( s_instance != null && s_instance.m_data_dic.TryGetValue( identifier, out data ) )
			{
				data.unload_request = true;
			}
		}

		//--------------------------------------------------------------------------------------------
		// 生成・削除

		static public GameObject CreateEffect( string name, GameObject parent, bool auto_destroy, string identifier, EffectPlayer.ManagementType management_type )
		{
			return CreateEffect( name, parent, auto_destroy, null, identifier, management_type, EffectSettings.AttachType.DEFAULT, null );
		}

		/// <summary>
		/// Creates the named effect of the identifier's set at the parent's node (attach_node, else
		/// the setting's node, else the parent itself; attach_transform overrides both). Returns
		/// null when the set or the effect is unknown.
		/// </summary>
		static public GameObject CreateEffect( string name, GameObject parent, bool auto_destroy, string attach_node, string identifier, EffectPlayer.ManagementType management_type, EffectSettings.AttachType attach_type, Transform attach_transform )
		{
			EffectData data;
			if ( s_instance == null || identifier == null || !s_instance.m_data_dic.TryGetValue( identifier, out data ) || data.settings == null )
			{
				return null;
			}
			EffectSettings.EffectSettingData setting_data = data.settings.GetBuildData( name );
			if ( setting_data == null || setting_data.effect_obj == null )
			{
				return null;
			}

			GameObject obj = (GameObject)Instantiate( setting_data.effect_obj );
			obj.name = setting_data.name;
			EffectPlayer player = obj.GetComponent<EffectPlayer>();
			if ( player == null ) { player = obj.AddComponent<EffectPlayer>(); }
			player.Initalize( setting_data, management_type );
			player.AutoDestroy = auto_destroy;

			if ( attach_type == EffectSettings.AttachType.DEFAULT )
			{
				attach_type = setting_data.attach_type;
			}
			Transform target = attach_transform;
			if ( target == null && parent != null )
			{
				string node = string.IsNullOrEmpty( attach_node ) ? setting_data.attach_node : attach_node;
				target = string.IsNullOrEmpty( node ) ? null : findNodeByName( parent.transform, node );
				if ( target == null ) { target = parent.transform; }
			}
			s_instance.place( obj, player, setting_data, target, attach_type );

			int type = (int)management_type;
			player.SetNode( s_instance.m_player_list[type].AddLast( player ) );
			if ( s_instance.m_layer[type] >= 0 ) { setLayerAllLevels( obj, s_instance.m_layer[type] ); }
			if ( !s_instance.m_disp[type] ) { obj.SetActive( false ); }
			if ( s_instance.m_pause[type] ) { player.SetPause( true ); }
			return obj;
		}

		/// <summary>
		/// Deletes a managed effect; smooth lets it fade out first.
		/// </summary>
		static public void DeleteEffect( GameObject effect, bool smooth = false )
		{
			if ( effect == null ) { return; }
			EffectPlayer player = effect.GetComponent<EffectPlayer>();
			if ( player != null )
			{
				player.DestroyPlayer( smooth );
			}
			else
			{
				Destroy( effect );
			}
		}

		static public bool IsEffect( GameObject obj )
		{
			if ( obj == null ) { return false; }
			EffectPlayer player = obj.GetComponent<EffectPlayer>();
			return player != null && player.GetNode() != null;
		}

		/// <summary>
		/// True when the effect has stopped playing or is already gone.
		/// </summary>
		static public bool IsEffectStoped( GameObject effect )
		{
			if ( effect == null ) { return true; }
			EffectPlayer player = effect.GetComponent<EffectPlayer>();
			return player == null || player.IsStoped();
		}

		/// <summary>
		/// Called by EffectPlayer.OnDestroy.
		/// </summary>
		static public void DetachPlayer( EffectPlayer player )
		{
			LinkedListNode<EffectPlayer> node = player.GetNode();
			if ( node != null && node.List != null )
			{
				node.List.Remove( node );
			}
			player.SetNode( null );
		}

		//--------------------------------------------------------------------------------------------
		// 管理タイプ単位の操作

		static public void ManagePauseRequest( EffectPlayer.ManagementType management_type, bool pause )
		{
			if ( s_instance == null ) { return; }
			s_instance.m_pause[(int)management_type] = pause;
			foreach ( EffectPlayer player in s_instance.m_player_list[(int)management_type] )
			{
				player.SetPause( pause );
			}
		}

		static public bool IsManagePause( EffectPlayer.ManagementType management_type )
		{
			return s_instance != null && s_instance.m_pause[(int)management_type];
		}

		static public void ResetPauseRequest()
		{
			for ( int i = 0; i < (int)EffectPlayer.ManagementType.NUM; ++i )
			{
				ManagePauseRequest( (EffectPlayer.ManagementType)i, false );
			}
		}

		/// <summary>
		/// Shows or hides the live effects of the type; new ones follow.
		/// </summary>
		static public void SetManagementDisp( bool disp, EffectPlayer.ManagementType management_type )
		{
			ResetManagementDisp( disp, true, management_type );
		}

		/// <summary>
		/// Sets whether new effects of the type are shown; with apply_live the live ones too.
		/// </summary>
		static public void ResetManagementDisp( bool disp, bool apply_live, EffectPlayer.ManagementType management_type )
		{
			if ( s_instance == null ) { return; }
			s_instance.m_disp[(int)management_type] = disp;
			if ( !apply_live ) { return; }
			foreach ( EffectPlayer player in s_instance.m_player_list[(int)management_type] )
			{
				player.gameObject.SetActive( disp );
			}
		}

		/// <summary>
		/// Puts the live and new effects of the type on the layer.
		/// </summary>
		static public void SetLayer( int layer, EffectPlayer.ManagementType management_type )
		{
			if ( s_instance == null ) { return; }
			s_instance.m_layer[(int)management_type] = layer;
			foreach ( EffectPlayer player in s_instance.m_player_list[(int)management_type] )
			{
				setLayerAllLevels( player.gameObject, layer );
			}
		}

		/// <summary>
		/// Puts the live effects of the type back on the layer; new ones keep their own.
		/// </summary>
		static public void ResetLayer( int layer, EffectPlayer.ManagementType management_type )
		{
			if ( s_instance == null ) { return; }
			SetLayer( layer, management_type );
			s_instance.m_layer[(int)management_type] = -1;
		}

		/// <summary>
		/// Finds a node by name anywhere under root (root included).
		/// </summary>
		static public Transform findNodeByName( Transform root, string name )
		{
			if ( root == null ) { return null; }
			if ( root.name == name ) { return root; }
			for ( int i = 0; i < root.childCount; ++i )
			{
				Transform found = findNodeByName( root.GetChild( i ), name );
				if ( found != null ) { return found; }
			}
			return null;
		}

		//--------------------------------------------------------------------------------------------

		private void place( GameObject obj, EffectPlayer player, EffectSettings.EffectSettingData setting_data, Transform target, EffectSettings.AttachType attach_type )
		{
			if ( target == null )
			{
				obj.transform.localPosition = setting_data.trans;
				obj.transform.localEulerAngles = setting_data.rotate;
				obj.transform.localScale = setting_data.scale;
				return;
			}
			switch ( attach_type )
			{
				case EffectSettings.AttachType.GET_TRANSFORM_STATE:
					// 位置と回転だけもらう
					obj.transform.position = target.TransformPoint( setting_data.trans );
					obj.transform.rotation = target.rotation * Quaternion.Euler( setting_data.rotate );
					obj.transform.localScale = setting_data.scale;
					break;
				case EffectSettings.AttachType.GET_POS_ONLY:
					obj.transform.position = target.TransformPoint( setting_data.trans );
					obj.transform.localEulerAngles = setting_data.rotate;
					obj.transform.localScale = setting_data.scale;
					break;
				default:
					obj.transform.SetParent( target, false );
					obj.transform.localPosition = setting_data.trans;
					obj.transform.localEulerAngles = setting_data.rotate;
					obj.transform.localScale = setting_data.scale;
					if ( attach_type == EffectSettings.AttachType.ATTACH_FIX_ROTATION )
					{
						player.SetFixRotation( setting_data.rotate );
					}
					break;
			}
		}

		private bool isUsed( EffectSettings settings )
		{
			foreach ( var list in m_player_list )
			{
				foreach ( EffectPlayer player in list )
				{
					if ( player.SettingData != null && settings != null && settings.GetBuildData( player.SettingData.name ) == player.SettingData )
					{
						return true;
					}
				}
			}
			return false;
		}

		static private void setLayerAllLevels( GameObject obj, int layer )
		{
			obj.layer = layer;
			for ( int i = 0; i < obj.transform.childCount; ++i )
			{
				setLayerAllLevels( obj.transform.GetChild( i ).gameObject, layer );
			}
		}
	}
}
