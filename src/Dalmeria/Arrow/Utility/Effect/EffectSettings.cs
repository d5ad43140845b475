/*
 * Holds a serialized list of named effect definitions, each with an object, local offset,
 * rotation, scale, attach node and type, function type and flag bits. Entries can be added,
 * removed or cleared only before DataBuild. DataBuild indexes them by name in a dictionary, and
 * until DestroyBuildData drops that index the mutators only log a warning. GetBuildData reads the
 * dictionary, while GetData scans the list. The static Duplicate methods clone an object and
 * instantiate a fresh copy of each listed effect object under it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Utility.Effect
{
    using Debug = UnityEngine.Debug;
    // エフェクト定義データ
    // これはエフェクトを定義するデータであり、ドロー実態データはEffectPlayerによって管理される
    public class EffectSettings : MonoBehaviour
    {
        // シリアライズ用データ
        [HideInInspector]
        [SerializeField]
        public List<EffectSettingData> effect_setting_data_list = new List<EffectSettingData>();

        /// <summary>
        /// Stored per entry; this class never reads it.
        /// </summary>
        public enum AttachType
        {
            DEFAULT,
            NORMAL,
            GET_TRANSFORM_STATE,
            GET_POS_ONLY,
            ATTACH_FIX_ROTATION,
        }

        /// <summary>
        /// NUM counts the real types, and NONE is the only one; EffectPlayer switches on it.
        /// </summary>
        public enum FunctionType
        {
            NONE,

            NUM,
        }

        // 一つのエフェクトの情報
        [System.Serializable]
        public class EffectSettingData
        {
            /// <summary>
            /// Bit 31 of flag.
            /// </summary>
            public const uint FLAG_EDITOR_FOLDOUT_OPEN = 0x80000000;
            // エディタ参照用
            public string name = "EFFECT";
            /// <summary>
            /// Copy and the constructors copy this reference, not the GameObject; Duplicate
            /// replaces it with an instantiated clone.
            /// </summary>
            public GameObject effect_obj;
            public Vector3 trans = new Vector3( 0.0f, 0.0f, 0.0f );
            public Vector3 rotate = new Vector3( 0.0f, 0.0f, 0.0f );
            public Vector3 scale = new Vector3( 1.0f, 1.0f, 1.0f );
            public string attach_node;
            public AttachType attach_type;
            public FunctionType function_type;
            /// <summary>
            /// A bit field in which FLAG_EDITOR_FOLDOUT_OPEN uses the top bit.
            /// </summary>
            public uint flag;

            public EffectSettingData()
            {
            }
            public EffectSettingData( EffectSettingData src )
            {
                Copy( src );
            }

            public void Copy( EffectSettingData src )
            {
                name = src.name;
                effect_obj = src.effect_obj;
                // Set writes each component, so the vectors hold values equal to the source's.
                trans.Set( src.trans.x, src.trans.y, src.trans.z );
                rotate.Set( src.rotate.x, src.rotate.y, src.rotate.z );
                scale.Set( src.scale.x, src.scale.y, src.scale.z );
                attach_node = src.attach_node;
                attach_type = src.attach_type;
                function_type = src.function_type;
                flag = src.flag;
            }
        }

        // Shortcut Method
        public static GameObject Duplicate( GameObject src )
        {
            // The clone's EffectSettings list still refers to the source's effect objects until
            // the next call replaces them.
            GameObject newObj = (GameObject)Instantiate( src );
            Duplicate( newObj.GetComponent<EffectSettings>() );

            // Returned inactive, so the caller decides when it starts.
            newObj.SetActive( false );
            return newObj;
        }
        public static void Duplicate( EffectSettings src )
        {
            // GetComponent yields null on objects without EffectSettings, so those are returned
            // without changes.
            if( src == null ) return;

            foreach( EffectSettingData src_data in src.effect_setting_data_list )
            {
                // The instantiated object is stored back into the list entry and parented under src.
                EffectSettingData new_data = new EffectSettingData( src_data );

                // Entries with no effect object are left untouched.
                if( new_data.effect_obj != null )
                {
                    // copy file.
                    new_data.effect_obj = (GameObject)Instantiate( new_data.effect_obj );
                    new_data.effect_obj.transform.parent = src.transform;
                    src_data.effect_obj = new_data.effect_obj;
                }
            }
        }

        //-------------------------------------------------------------------------------------------
        // メソッド

        //-------------------------------
        public void AddDataEmpty( string name )
        {
            // Once built, the list is locked so that it keeps matching the name dictionary.
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.AddDataEmpty()::Warning! Data builded." );
                return;
            }
            EffectSettingData data = new EffectSettingData();
            data.name = name;
            AddData( data );
        }
        public void AddData( EffectSettingData data )
        {
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.AddData()::Warning! Data builded." );
                return;
            }
            // Stores a copy, so later edits to the caller's object do not reach the list.
            effect_setting_data_list.Add( new EffectSettingData( data ) );
        }

        public bool DeleteData( int index )
        {
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.DeleteData(int)::Warning! Data builded." );
                return false;
            }
            // An index at or past Count returns false.
            if( index < effect_setting_data_list.Count )
            {
                effect_setting_data_list.RemoveAt( index );
                return true;
            }

            return false;
        }

        public bool DeleteData( string name )
        {
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.DeleteData(string)::Warning! Data builded." );
                return false;
            }
            for( int i = 0; i < effect_setting_data_list.Count; ++i )
            {
                // Only the first entry whose name matches under string.Compare is removed.
                if( string.Compare( name, effect_setting_data_list[i].name ) == 0 )
                {
                    return DeleteData( i );
                }
            }

            return false;
        }

        public void Clear()
        {
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.Clear()::Warning! Data builded." );
                return;
            }
            effect_setting_data_list.Clear();
        }

        /// <summary>
        /// Works in either build state and returns the stored entry itself, so edits to it change
        /// the list.
        /// </summary>
        public EffectSettingData GetData( int index )
        {
            if( index < effect_setting_data_list.Count )
            {
                return effect_setting_data_list[index];
            }

            return null;
        }

        public EffectSettingData GetData( string name )
        {
            // After a build this only logs; the scan still runs and returns a match.
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.GetData(string)::Warning! Data builded." );
            }

            for( int i = 0; i < effect_setting_data_list.Count; ++i )
            {
                if( string.Compare( name, effect_setting_data_list[i].name ) == 0 )
                {
                    return effect_setting_data_list[i];
                }
            }

            return null;
        }

        public string[] GetNameList()
        {
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.GetNameList()::Warning! Data builded." );
            }
            string[] return_names = new string[effect_setting_data_list.Count];
            for( int i = 0; i < effect_setting_data_list.Count; ++i )
            {
                // Each returned name is a separate string from the one in the entry.
                return_names[i] = string.Copy( effect_setting_data_list[i].name );
            }
            return return_names;
        }

        public void Copy( EffectSettings src )
        {
            if( IsBuilded() )
            {
                Debug.Log( "EffectSettings.Copy()::Warning! Data builded." );
                return;
            }
            // The list is emptied first, then each source entry is added as a copy through
            // AddData.
            effect_setting_data_list.Clear();
            foreach( EffectSettingData data in src.effect_setting_data_list )
            {
                AddData( data );
            }
        }

        public int Count
        {
            get { return effect_setting_data_list.Count; }
        }

        //-------------------------
        // ビルド系メソッド

        public bool IsBuilded()
        {
            return m_build;
        }

        public void DataBuild()
        {
            if( IsBuilded() )
            {
                return;
            }

            // Two entries with the same name make Add throw before m_build is set, leaving the
            // object unbuilt.
            m_effect_setting_data_dic = new Dictionary<string, EffectSettingData>();
            for( int i = 0; i < this.Count; ++i )
            {
                m_effect_setting_data_dic.Add( effect_setting_data_list[i].name, effect_setting_data_list[i] );
            }

            m_build = true;
        }

        public void DestroyBuildData()
        {
            if( IsBuilded() )
            {
                // Dropping the dictionary and the flag lets the list be edited again and rebuilt
                // by DataBuild.
                m_effect_setting_data_dic.Clear();
                m_effect_setting_data_dic = null;

                m_build = false;
            }
        }

        public EffectSettingData GetBuildData( string name )
        {
            // Returns null before a build or for a name that is not in the dictionary.
            if( !IsBuilded() || !m_effect_setting_data_dic.ContainsKey( name ) )
            {
                return null;
            }
            return m_effect_setting_data_dic[name];
        }

        //---フィールド

        // ビルド状態フラグ
        bool m_build = false;
        // 名前で引く為の辞書
        Dictionary<string, EffectSettingData> m_effect_setting_data_dic = null;
    }
}
