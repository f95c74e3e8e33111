using System;
using System.Collections.Generic;
using System.Reflection;

namespace Engine.Resource
{
    /// <summary>
    /// Maps each ResourceItemType to the item class built from server data (db class) and the one
    /// built from table packages (package class). Both take the entry Json, [type, quantity] or
    /// [type, [id, ...]], as their one constructor argument.
    /// </summary>
    public class ResourceManager
    {
        public class ResourceClass
        {
            public ResourceClass(Type dbClass, Type packageClass)
            {
                ForDBClass = GetJsonConstructor(dbClass);
                ForPackageClass = GetJsonConstructor(packageClass);
            }

            public ConstructorInfo ForDBClass { get; private set; }

            public ConstructorInfo ForPackageClass { get; private set; }

            private static ConstructorInfo GetJsonConstructor(Type type)
            {
                return type == null ? null : type.GetConstructor(new Type[] { typeof(Json) });
            }
        }

        protected static Dictionary<ResourceItemType, ResourceClass> _resourceMap;

        public static void Initialize()
        {
            _resourceMap = new Dictionary<ResourceItemType, ResourceClass>();
        }

        public static void AddResourceMap(ResourceItemType itemType, Type dbClass, Type packageClass)
        {
            _resourceMap[itemType] = new ResourceClass(dbClass, packageClass);
        }

        /// <summary>
        /// Builds one item from a server entry without adding it. Throws InvalidOperationException
        /// when the type has no db class.
        /// </summary>
        public static IResourceItem GetResoureItemFromServer(Json data)
        {
            var itemType = (ResourceItemType)data[0].IntValue;
            if (!_resourceMap.ContainsKey(itemType) || _resourceMap[itemType].ForDBClass == null)
            {
                throw new InvalidOperationException("沒有對應[" + itemType.ToString() + "]類型的伺服器資源類別");
            }
            return (IResourceItem)_resourceMap[itemType].ForDBClass.Invoke(new object[] { data });
        }

        public static IResourceItem[] GetResoureItemsFromServer(Json data)
        {
            var items = new List<IResourceItem>();
            if (!data.IsArray && !data.IsObject)
            {
                // An empty reply (the debug replies' bare Json) holds no items.
                return items.ToArray();
            }
            foreach (var pair in data)
            {
                items.Add(GetResoureItemFromServer(pair.Value));
            }
            return items.ToArray();
        }

        /// <summary>
        /// Builds the item and adds it to the player's stores.
        /// </summary>
        public static IResourceItem AddResourceItemFromServer(Json data)
        {
            IResourceItem item = GetResoureItemFromServer(data);
            item.AddToResource();
            return item;
        }

        public static IResourceItem[] AddResourceItemsFromServer(Json data)
        {
            IResourceItem[] items = GetResoureItemsFromServer(data);
            ExAddResourceItems(items);
            return items;
        }

        public static void ExAddResourceItems(IResourceItem[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].AddToResource();
            }
        }
    }
}
