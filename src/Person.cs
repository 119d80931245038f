/*
 * Keeps one visitor's record as indented JSON in Program.saveDir/personID/person.json. Person.Save
 * writes it and PersonMgr.GetPerson reads it back, and both get the file name from
 * PersonMgr.PersonPath, so they agree on it.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace SmartEye
{
    public class Person
    {
        public string personID = "";
        public string fullName = "Khách mới";
        public string personGroup_id = "";
        public string avatar = "";
        public int count;
        public DateTime lastAppear = DateTime.MinValue;

        /// <summary>Writes the person to Program.saveDir/personID/person.json.</summary>
        public void Save()
        {
            // File.WriteAllText does not create folders, so the person's folder is made first.
            Directory.CreateDirectory(Path.Combine(Program.saveDir, personID));
            File.WriteAllText(PersonMgr.PersonPath(personID), JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }

    public static class PersonMgr
    {
        internal static string PersonPath(string personID)
        {
            return Path.Combine(Program.saveDir, personID, "person.json");
        }

        /// <summary>The saved person, or null.</summary>
        public static Person GetPerson(string personID)
        {
            string path = PersonPath(personID);
            // A person with no saved file gives null, and callers get no default Person.
            if (!File.Exists(path)) return null;
            return JsonConvert.DeserializeObject<Person>(File.ReadAllText(path));
        }
    }
}
