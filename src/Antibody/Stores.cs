using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;



namespace Antibody
{
    /// <summary>
    /// Represents a stored game state, holding the elements of the
    /// original game that need saving
    /// </summary> 
   
    public class Stores
    {

        static bool warned = false;

        public static readonly string HighScoresFilename = "Antibody.lst";

        public static readonly string TitleName = "Antibody";

        static StorageDevice sd;

        private static bool storesOn = false;

        /// <summary>
        /// Parallel arrays indexed by rank. Count is the number of slots. The fields are public so
        /// that XmlSerializer can write them.
        /// </summary>
        [Serializable]
        public struct HighScoreData
        {
            /// <summary>
            /// Must hold the marker that populate checks. Any other value makes populate replace
            /// the table.
            /// </summary>
            public int magic;

            public string[] PlayerName;
            public int[] Score;
            public int[] Level;

            public int Count;

            public HighScoreData(int count)
            {
                magic = 0;
                PlayerName = new string[count];
                Score = new int[count];
                Level = new int[count];
                Count = count;
            }
        }

        public static HighScoreData theData;

        /// <summary>
        /// Ranks by level only, not score. With levels 18, 9, 7, 5, 3 and level 8, where = 2, and
        /// the stored level is 9. Returns the rank, or -1 if the entry does not qualify.
        /// </summary>
        public static int SaveHighScore(string name, int level, int score)
        {
            //assumes race for high score any score above what has been reached in a single level wins
            //get our proposed position
            int where = -1;
            for (int i = 0; i < theData.Count; i++)
            {
                // Uses >=, so a tie is inserted ahead of the existing entry.
                if (level >= theData.Level[i])
                {
                    where = i;
                    break;
                }
            }
            if (where > -1)
            {//found a space

                //move the last jump towards the where
                for (int i = theData.Count - 1; i > where; i--)
                {
                    // Shifting down from the end drops the last entry.
                    theData.PlayerName[i] = theData.PlayerName[i - 1];
                    theData.Score[i] = theData.Score[i - 1];
                    theData.Level[i] = theData.Level[i - 1];

                }
                theData.PlayerName[where] = name;
                theData.Score[where] = score;
                theData.Level[where] = level + 1;

                //save the file so it's all dandy and stuff
                SaveFile(theData);
            }
            return where;
        }

        private static bool testAndWarn()
        {
            // True means storage is unusable: null, disconnected, or under 1000 bytes free. The
            // warning is shown at most once per run.
            if (sd == null || !sd.IsConnected || sd.FreeSpace < 1000)
            {
                if (!warned)
                {
                    GameEngine.storageWarning("Selected Storage is not available. Game will not save.");
                }
                warned = true;
                return true;
            }
            return false;
        }

        public static void SaveFile(HighScoreData data)
        {
            if (testAndWarn())
            {
                return;
            }
            try
            {
                //Open a storage container
                using (StorageContainer container = sd.OpenContainer(TitleName))
                {
                    string filename = Path.Combine(container.Path, HighScoresFilename);

                    //delete old file. Never been happy with the seek method of updating
                    if (File.Exists(filename))
                    {
                        // FileMode.OpenOrCreate does not truncate, so a shorter XML would leave
                        // old bytes behind.
                        File.Delete(filename);
                    }

                    //Open the file, creating it if it doesn't exist
                    using (FileStream stream = File.Open(filename, FileMode.OpenOrCreate))
                    {
                        //Convert the object to XML data and put it in the stream
                        XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                        serializer.Serialize(stream, data);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are reported only. No exception reaches the caller.
                GameEngine.storageWarning("Problem saving high scores. Has Device been removed unexpectedly?");
            }
        }

        private static void LoadFile()
        {
            if (testAndWarn())
            {
                return;
            }
            try
            {
                //Open a storage container
                using (StorageContainer container = sd.OpenContainer(TitleName))
                {
                    //Get the path of the save game
                    string filename = Path.Combine(container.Path, HighScoresFilename);
                    //if no file
                    if (!File.Exists(filename))
                    {
                        //create a new one
                        theData = new HighScoreData(5);
                        return;
                    }
                    //Open the file
                    using (FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
                    {
                        //Read the data from the file
                        XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                        // If reading fails, theData keeps its previous value.
                        theData = (HighScoreData)serializer.Deserialize(stream);
                    }
                }
            }catch(Exception e)
            {
                GameEngine.storageWarning("Problem loading high scores. Has Device been removed unexpectedly?");
            }
        }

        public static bool storesActive()
        {
            return storesOn;
        }

        public static void Initialize(StorageDevice sdiv)
        {
            if (sdiv == null)
            {
                // Suppresses the second warning that testAndWarn would otherwise show.
                warned = true;
                GameEngine.storageWarning("Storage device was not selected. Game will not save.");
            }
            //captain storage! 
            sd = sdiv;
            //set up our high scores
            populate();
        }

        public static void populate()
        {
            //self loading
            LoadFile();

            //test for real scores
            if (theData.magic != 48879)
            {
                // Used when there is no valid file, the storage is unusable, or the file is a
                // fresh empty one. The entries are ordered by descending level, which
                // SaveHighScore's search relies on.
                HighScoreData test = new HighScoreData(5);
                test.magic = 48879;
                test.PlayerName[0] = "Nova";
                test.Level[0] = 18;
                test.Score[0] = 5000;

                test.PlayerName[1] = "Blip";
                test.Level[1] = 9;
                test.Score[1] = 4000;

                test.PlayerName[2] = "Quark";
                test.Level[2] = 7;
                test.Score[2] = 2500;

                test.PlayerName[3] = "Zephyr";
                test.Level[3] = 5;
                test.Score[3] = 2000;

                test.PlayerName[4] = "Orbit";
                test.Level[4] = 3;
                test.Score[4] = 500;
                //real high scores
                theData = test;
                SaveFile(theData);
            }
        }
   }
}
