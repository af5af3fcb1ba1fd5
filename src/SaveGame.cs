/*
 * Keeps the player's settings as one XML file, savegame.xml, in the local app data folder. Save
 * overwrites the whole file, and Load reads it back with XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;
using Windows.Storage;

namespace SimbaSafari
{
    /// <summary>
    /// The player's settings, kept as XML in the game's local folder.
    /// </summary>
    public class SaveGame
    {
        public bool IsMuted { get; set; }

        private static string FilePath
        {
            get { return Path.Combine(ApplicationData.Current.LocalFolder.Path, "savegame.xml"); }
        }

        public static void Save(SaveGame saveGame)
        {
            using (var stream = File.Create(FilePath))
                new XmlSerializer(typeof(SaveGame)).Serialize(stream, saveGame);
        }

        public static SaveGame Load()
        {
            // With no file yet, a fresh instance gives the defaults, so IsMuted starts false.
            if (!File.Exists(FilePath)) return new SaveGame();
            using (var stream = File.OpenRead(FilePath))
                return (SaveGame) new XmlSerializer(typeof(SaveGame)).Deserialize(stream);
        }
    }
}
