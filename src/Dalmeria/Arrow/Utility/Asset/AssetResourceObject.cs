/*
 * Supplies objects that load, fetch and release Unity assets by name under group IDs, behind one
 * IAssetResourceObject interface. The factory picks the implementation. AssetObject keeps no state
 * of its own and forwards every call to the static AssetCacheManager, so all its instances see one
 * shared cache. ResourceObject keeps a private list of objects loaded at once with Resources.Load,
 * using the group IDs on each entry as holders. An entry is dropped when its last group lets go,
 * or at once on a forced or NONE unload. Because loading is synchronous, IsBusy never reports work
 * in progress.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Utility.Asset
{
    public static class AssetResourceObjectFactory
    {
        public enum Type
        {
            ASSET,		// AssetBundle
            RESOURCE,	// Resource
            NUM
        };
        /// <summary>
        /// Any value other than ASSET or RESOURCE, NUM included, falls to default and returns null,
        /// so callers must check the result.
        /// </summary>
        public static IAssetResourceObject Factory(Type type)
        {
            IAssetResourceObject newObj = null;
            switch (type)
            {
                case Type.ASSET:
                   newObj = new AssetObject();
                   break;
                case Type.RESOURCE:
                   newObj = new ResourceObject();
                   break;
                default:
                    break;
            }
            return newObj;
        }
    }
    public class AssetObject : IAssetResourceObject
    {
        public AssetObject()
        { }
        public bool IsBusy()
        {
            return AssetCacheManager.IsBusy();
        }
        public void RequestLoad(AssetCacheManager.GroupID group_id, string name, string path, bool skip_error)
        {
            AssetCacheManager.RequestLoad(group_id, name, path, skip_error, false);
        }
        public void RequestUnload(AssetCacheManager.GroupID group_id, string name, bool is_force, float delay_time)
        {
            AssetCacheManager.RequestUnload(group_id, name, is_force, delay_time);
        }
        public Object GetObject(string name)
        {
            return AssetCacheManager.GetAssetBundleObject(name);
        }
        public T GetContent<T>(string name) where T : UnityEngine.Object
        {
            return AssetCacheManager.GetAssetBundleContent<T>(name);
        }
    }
    public class ResourceObject : IAssetResourceObject
    {
        /// <summary>
        /// One loaded object plus the groups currently holding it; the entry lives while id_list is
        /// non-empty.
        /// </summary>
        private class ResourceItem
        {
            public System.Collections.Generic.List<AssetCacheManager.GroupID> id_list;
            public UnityEngine.Object res_obj;
            public string path;
            public string name;
            public ResourceItem(string filename, string filepath, AssetCacheManager.GroupID ID)
            {
                name = filename;
                // The path is filepath plus the text before the first dot: name "icon.png" with
                // filepath "UI/" loads "UI/icon", and "a.b.png" also loads "UI/a".
                string[] sp_text = name.Split(".".ToCharArray());
                if (sp_text != null)
                {
                    path = filepath + sp_text[0];
                }
                else
                {
                    path = filepath + filename;
                }
				// The load runs inside the constructor; if nothing exists at the path, res_obj
				// stays null but the entry is still stored under the name.
				res_obj = UnityEngine.Resources.Load(path);
                id_list = new System.Collections.Generic.List<AssetCacheManager.GroupID>();
                id_list.Add(ID);
            }
            /// <summary>
            /// Clears the group list and drops this entry's reference to the object.
            /// </summary>
            public void Dispose()
            {
                id_list.Clear();
                if (res_obj != null)
                {
					res_obj = null;
                }
            }
            public bool IsID(AssetCacheManager.GroupID group_id)
            {
                return (id_list.FindIndex(ID => ID == group_id) >= 0);
            }
        }
        /// <summary>
        /// One entry per distinct name, matched with case-sensitive Equals by getListIndexFromName.
        /// </summary>
        private System.Collections.Generic.List<ResourceItem> m_list;
        public ResourceObject()
        {
            m_list = new System.Collections.Generic.List<ResourceItem>();
        }
        public bool IsBusy()
        {
            return false;
        }
        public void RequestLoad(AssetCacheManager.GroupID group_id, string name, string path, bool skip_error)
        {
            // A name already present is reused as-is: its path and object stay from the first
            // request, and only the group is recorded.
            int index = getListIndexFromName(name);
            if (index >= 0)
            {
                // Guards against duplicate group IDs, so one RequestUnload per group is enough to
                // release it.
                if (false == m_list[index].IsID(group_id))
                {
                    m_list[index].id_list.Add(group_id);

                    DebugLog.Asset("Warning:AddGroup", DebugLog.Level.INFO);
                }
            }
            else
            {
                ResourceItem obj = new ResourceItem(name, path, group_id);
                m_list.Add(obj);

                DebugLog.Asset("AddList:" + obj.path, DebugLog.Level.INFO);
            }
        }
        public void RequestUnload(AssetCacheManager.GroupID group_id, string name, bool is_force, float delay_time)
        {
            // A null or empty name matches every entry, so RequestUnload(group, null, ...)
            // releases that group from all entries.
            bool isNamePass = string.IsNullOrEmpty(name);
            // NONE or is_force disposes every matched entry whatever groups still hold it;
            // otherwise only the given group is removed.
            bool isAutoCheck = (group_id == AssetCacheManager.GroupID.NONE || is_force);

            // Walks backward so RemoveAt(i) shifts only entries already visited.
            for (int i = m_list.Count - 1; i >= 0; --i)
            {
                if (isNamePass || name.Equals(m_list[i].name))
                {
                    bool isDispose = false;
                    if (isAutoCheck)
                    {
                        isDispose = true;
                    }
                    else if (m_list[i].IsID(group_id))
                    {
                        DebugLog.Asset("UnloadGroup:" + group_id, DebugLog.Level.INFO);
                        m_list[i].id_list.Remove(group_id);
                        // Example: an entry held by groups [A, B]; unloading A leaves [B] and
                        // keeps it, unloading B empties the list and disposes it.
                        if (m_list[i].id_list.Count <= 0)
                        {
                            isDispose = true;
                        }
                    }
                    if (isDispose)
                    {
                        DebugLog.Asset("Unload:" + m_list[i].name, DebugLog.Level.INFO);
                        m_list[i].Dispose();
                        m_list.RemoveAt(i);
                    }
                }
            }
        }
        public Object GetObject(string name)
        {
            int index = getListIndexFromName(name);
            if (index < 0)
            {
                DebugLog.Asset("No Object:" + name, DebugLog.Level.INFO);
                return null;
            }
            return m_list[index].res_obj;
        }
        public T GetContent<T>(string name) where T : UnityEngine.Object
        {
            Object obj = GetObject(name);
            if (obj == null)
            {
                DebugLog.Asset("No Object:" + name, DebugLog.Level.INFO);
                return default(T);
            }
            // The runtime type must equal T exactly, so asking for a base type of the stored
            // object returns null.
            if (obj.GetType() != typeof(T))
            {
                DebugLog.Asset("No Type:" + name, DebugLog.Level.INFO);
                return default(T);
            }
            return (T)(object)obj;
        }
        //--Private--
        private int getListIndexFromName(string name)
        {
            return m_list.FindIndex(item => item.name.Equals(name));
        }
    }
}
