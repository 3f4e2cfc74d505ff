// Stand-in for the maker's plug-in framework (dSPACE.EIF), the host that composes the tool from
// its plug-ins, which can't be had here. A plain stand-in with only the members that Program.Main
// calls, enough for Main to run to its end: none of the maker's plug-ins can be found, so the
// imports add nothing and no plug-in gives a main GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace dSPACE.EIF
{
    /// <summary>
    /// A place given as "file://" and a path.
    /// </summary>
    public class Location
    {
        private string path;

        public Location(string url)
        {
            path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
        }

        /// <summary>
        /// The files and folders in this folder; none when the folder does not exist.
        /// </summary>
        public List<Location> GetSubLocations()
        {
            if (!Directory.Exists(path))
            {
                return new List<Location>();
            }
            return Directory.GetFileSystemEntries(path).Select(entry => new Location("file://" + entry)).ToList();
        }
    }

    public static class ToolComposition
    {
        /// <summary>
        /// The composition is read by the maker's framework; the stand-in reads nothing.
        /// </summary>
        public static void Load(Location location)
        {
        }
    }

    public class Object
    {
        /// <summary>
        /// The containers this object was added to; its parts stand beside it there.
        /// </summary>
        internal List<Container> containers = new List<Container>();

        /// <summary>
        /// Creates the type of that full name from the loaded assemblies; null when none has it.
        /// </summary>
        public static T CreateObject<T>(string typeName) where T : class
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(typeName)).FirstOrDefault(found => found != null);
            return type == null ? null : Activator.CreateInstance(type) as T;
        }

        /// <summary>
        /// The object itself when it has the interface, else the first item beside it in one of
        /// its containers that has it; null when none has.
        /// </summary>
        public static T GetInterface<T>(Object obj) where T : class
        {
            if (obj == null)
            {
                return null;
            }
            return (obj as T) ?? obj.containers.SelectMany(container => container.items).Select(item => item.Value).OfType<T>().FirstOrDefault();
        }
    }

    /// <summary>
    /// Named items in the order they were added.
    /// </summary>
    public class Container : IDisposable
    {
        private string name;
        private string description;
        internal List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

        public Container(string name, string description)
        {
            this.name = name;
            this.description = description;
        }

        public void Add(string name, object item)
        {
            items.Add(new KeyValuePair<string, object>(name, item));
            Object part = item as Object;
            if (part != null)
            {
                part.containers.Add(this);
            }
        }

        public void Add(object item)
        {
            Add(null, item);
        }

        public Container Clone()
        {
            Container clone = new Container(name, description);
            foreach (KeyValuePair<string, object> item in items)
            {
                clone.Add(item.Key, item.Value);
            }
            return clone;
        }

        /// <summary>
        /// Lets go of the items; the objects no longer find their parts through this container.
        /// </summary>
        public void Dispose()
        {
            foreach (Object part in items.Select(item => item.Value).OfType<Object>())
            {
                part.containers.Remove(this);
            }
            items.Clear();
        }
    }

    /// <summary>
    /// The root object of the application, created by its type name. It serves the importer and
    /// the data manager.
    /// </summary>
    public class ApplRoot : Object, Importer.Definitions.IFImporter, Datamanager.IFDataManager
    {
        /// <summary>
        /// The maker's plug-ins can't be had here, so none is found and nothing is added.
        /// </summary>
        public void Import(Container target, List<Location> locations, Container flags)
        {
        }

        /// <summary>
        /// A handle on the data for one session; disposing it ends the session.
        /// </summary>
        public Container GetHandle(Container data, Container flags)
        {
            return data.Clone();
        }
    }
}

namespace dSPACE.EIF.Importer.Definitions
{
    public interface IFImporter
    {
        void Import(Container target, List<Location> locations, Container flags);
    }
}

namespace dSPACE.EIF.Datamanager
{
    public interface IFDataManager
    {
        Container GetHandle(Container data, Container flags);
    }

    public enum SessionFlags
    {
        Update
    }
}

namespace dSPACE.EIF.Messages.Definitions.Interfaces
{
    public interface IFMessagesProgress
    {
    }

    public interface IFMessages
    {
        void SetDebugFlags(List<string> debugFlags);
    }

    /// <summary>
    /// Used when no plug-in gives progress messages.
    /// </summary>
    public class IFMessagesProgressDefault : IFMessagesProgress
    {
    }

    /// <summary>
    /// Used when no plug-in gives messages; keeps the debug flags it is given.
    /// </summary>
    public class IFMessagesDefault : IFMessages
    {
        private List<string> debugFlags = new List<string>();

        public void SetDebugFlags(List<string> debugFlags)
        {
            this.debugFlags = new List<string>(debugFlags);
        }
    }
}

namespace dSPACE.EIF.GUI.Definitions.Interfaces
{
    public interface IFMainGUI
    {
        void Start(Container data, Container sessionFlags);
    }
}
