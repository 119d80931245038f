using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SmartEye
{
    public class PersonGroup
    {
        public string id;
        public string name;
        /// <summary>Visits of the group are not saved.</summary>
        public bool ignore;
        /// <summary>A visit of the group plays soundPath.</summary>
        public bool warning;
        public string soundPath;
        public string color;
    }

    public static class PersonGroupMgr
    {
        /// <summary>The groups of groups.json beside the program.</summary>
        public static readonly List<PersonGroup> groups = JsonConvert.DeserializeObject<List<PersonGroup>>(
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "groups.json")));

        /// <summary>The group of that id, or null.</summary>
        public static PersonGroup GetPersonGroup(string id)
        {
            return groups.Find(g => g.id == id);
        }
    }
}
