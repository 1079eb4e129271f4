/*
 * Tests the game's master data and save file through GameTotalDataManager and SaveDataManager,
 * with the platform simulated by HostWorld. The constructor gives each test a fresh run directory,
 * a reset world and a log hook, and reads every CSV table from the resources into the `versions`
 * and `datas` tables. The SetupAll helper feeds those tables to GameTotalDataManager and runs
 * frames until setup ends. Tests then edit the CSV text, the culture, the cache files or the save
 * file, and check what the managers load, what errors are logged and which dialog shows. The
 * errors list collects the Error and Exception log lines that several tests assert on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Master data as GameTotalDataManager drives it: SetupAll with each table's CSV text (what the
    // login does with get_masters), LoadAll from the saved caches (the Initial scene); and the save file.
    public class MasterDataTests : IDisposable
    {
        /// <summary>
        /// The text key and the value its row holds in the shipped texts table; both the CSV path
        /// and the built-in fallback must map this key to this value.
        /// </summary>
        const string Text = "C_BARCODE_INPUT_INPUT_ERROR", TextValue = "Barcode input input error";
        readonly List<string> errors = new List<string>();
        /// <summary>
        /// Both are keyed by table name; `versions` gives every table version 7 and `datas` holds
        /// its full CSV text, which tests may overwrite before SetupAll.
        /// </summary>
        readonly Hashtable versions = new Hashtable(), datas = new Hashtable();

        public MasterDataTests()
        {
            // The saves are BinaryFormatter streams (Game.csproj enables it; the test host needs it too).
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
            // A new directory for each test instance, so caches and saves written by one test are
            // never read by another.
            HostWorld.RunDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            HostWorld.EchoLog = false;
            HostWorld.Reset();
            PlayerHost.SceneTable.Register();
            // Subscribed after Reset so that only messages from this test reach the errors list.
            HostWorld.LogMessage += OnLog;
            foreach (var file in Directory.GetFiles(Path.Combine(HostWorld.ResourcesDir, "DataBase"), "*.csv.txt"))
            {
                // The table name is the file name without its suffix; for example, "texts.csv.txt"
                // becomes "texts".
                string name = Path.GetFileName(file).Replace(".csv.txt", "");
                versions[name] = 7;
                datas[name] = File.ReadAllText(file);
            }
        }

        public void Dispose()
        {
            // Unsubscribed before Reset, so the world's teardown logs nothing into this instance's
            // list.
            HostWorld.LogMessage -= OnLog;
            HostWorld.Reset();
        }

        void OnLog(LogType type, string text)
        {
            // Warnings and plain logs are ignored, so an empty list means no errors, not no
            // output.
            if (type == LogType.Error || type == LogType.Exception) errors.Add(text);
        }

        // SetupAll over every table (version 7), run until it ends.
        GameTotalDataManager SetupAll()
        {
            var total = GameTotalDataManager.Instance;
            total.SetupAll(versions, datas);
            // The 1000-frame cap ends a setup that never finishes, and the assertions then report
            // it instead of the test hanging.
            for (int i = 0; i < 1000 && total.IsSetuping; i++) HostWorld.RunFrame();
            return total;
        }

        [Fact]
        public void SetupAllLoadsEveryTableFromItsCsvAndTheScreensFindItsRows()
        {
            var total = SetupAll();

            Assert.Empty(errors);
            Assert.False(total.IsSetuping);
            // False here means that no table's stored version differs from the 7 passed in.
            Assert.False(total.CheckUpdateAll(versions));
            Assert.Equal(7, PcFootballerDataManager.Instance.MasterVersion);
            Assert.Equal("Player 2", PcFootballerDataManager.GetPcFootBaller(2).name);
            Assert.Equal(46, PcFootballerDataManager.GetPcFootBaller(2).kick);
            Assert.Null(PcFootballerDataManager.GetPcFootBaller(999999));
            Assert.Equal(12, CupScheduleDataManager.GetData(1, 2).id);
            Assert.Null(CupScheduleDataManager.GetData(1, 99));
            Assert.Equal(TextValue, TextDataManager.Change(Text));
            Assert.Equal("NO_SUCH_TEXT_KEY", TextDataManager.Change("NO_SUCH_TEXT_KEY"));
            Assert.Equal(0.8f, ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_7").floatValue);
        }

        [Fact]
        public void DecimalsAreReadWithTheirPointOnADeviceWhoseLocaleWritesAComma()
        {
            var locale = System.Globalization.CultureInfo.CurrentCulture;
            // German formatting writes 1,5 for one and a half, so parsing with the current culture
            // would misread the CSV's "1.5".
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                SetupAll();
                Assert.Equal(1.5f, GameConstantDataManager.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue);
                Assert.Equal(0.05f, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(0).kick);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = locale; }
        }

        [Fact]
        public void RowsAreTakenByTheirMarkerAndFieldsByTheHeaderNames()
        {
            // The marker in the first column picks rows: 0 before the header is skipped, 9 marks
            // the header, 1 and 3 are kept, and 2 and 0 are dropped, leaving 2 texts. Fields
            // follow the header's names, so "text" and "id" are found whatever their position.
            datas["texts"] = "0,comment before the header\n9,text,unused,id\n1,Data text,x,K_DATA\n"
                + "3,Android text,x,K_ANDROID\n2,iPhone text,x,K_IPHONE\n0,Comment text,x,K_COMMENT\n";
            SetupAll();

            Assert.Equal(2, TextDataManager.Count);
            Assert.Equal("Data text", TextDataManager.Change("K_DATA"));
            Assert.Equal("Android text", TextDataManager.Change("K_ANDROID"));
            Assert.False(TextDataManager.ContainsId("K_IPHONE"));
            Assert.False(TextDataManager.ContainsId("K_COMMENT"));
        }

        [Fact]
        public void ATableWithAMissingColumnOrABadRowIsLeftEmptyAndOutdatedAndTheBrokenDataDialogShows()
        {
            // Renaming the header's kick column leaves PcFootballerData without a column it
            // requires.
            datas["pc_footballers"] = ((string)datas["pc_footballers"]).Replace(",name,kick,", ",name,kicks,");
            // A row appended after the valid ones, which the assertions expect to break the
            // cup_schedules table.
            datas["cup_schedules"] = (string)datas["cup_schedules"]
                + "1,2020-01-01 00:00:00,2035-12-31 23:59:59,15,1,1,5,0,Cup 1,Extra,Cup 1 Trophy,one,4,1,50,1,5,5,0,0,0,0,0,3,40,0,1,2,3,1,20,5,10,5,20,5,10\n";
            var total = SetupAll();

            Assert.Contains("not found column-name=[kick] in PcFootballerData", errors);
            Assert.Contains("DataError:pc_footballers", errors);
            Assert.Contains("DataError:cup_schedules", errors);
            Assert.Equal(0, PcFootballerDataManager.Count);
            Assert.Equal(0, CupScheduleDataManager.Count);
            Assert.Equal(TextValue, TextDataManager.Change(Text));
            Assert.True(total.CheckUpdateAll(versions));   // the emptied tables were saved as outdated
            Assert.True(DialogManager.Instance.IsExistAppliDialo);
        }

        [Fact]
        public void LoadAllRestoresTheSavedTablesAndFallsBackToTheBuiltInTextsOnly()
        {
            SetupAll();
            // Clears the loaded tables while the cache files in the run directory remain for
            // LoadAll to read.
            HostWorld.Reset();
            // With the texts cache gone, the texts table reports version 0 but still resolves the
            // key from its built-in data.
            File.Delete(Utility.GetCachePath() + "texts.db");
            // A cache that is not a valid stream leaves its table empty rather than failing the
            // load.
            File.WriteAllText(Utility.GetCachePath() + "cup_schedules.db", "broken");

            var total = GameTotalDataManager.Instance;
            total.LoadAll();
            for (int i = 0; i < 1000 && total.IsLoading; i++) HostWorld.RunFrame();

            Assert.Equal(7, PcFootballerDataManager.Instance.MasterVersion);
            Assert.Equal("Player 2", PcFootballerDataManager.GetPcFootBaller(2).name);
            Assert.Equal(0.8f, ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_7").floatValue);
            Assert.Equal(0, TextDataManager.Instance.MasterVersion);
            Assert.Equal(TextValue, TextDataManager.Change(Text));
            Assert.Equal(0, CupScheduleDataManager.Count);
        }

        [Fact]
        public void SaveDataRoundTripsThroughTheSaveFile()
        {
            SaveDataManager.Data.shopReceipt = "receipt-1";
            SaveDataManager.Data.soundBgmEnable = false;
            SaveDataManager.Data.SetAssetBundleVersion(3, 12);
            SaveDataManager.Save();
            // After Reset, SaveDataManager.Data has to come from the file written by Save.
            HostWorld.Reset();

            SaveData loaded = SaveDataManager.Data;
            Assert.Equal(SaveData.VERSION, loaded.version);
            Assert.Equal("receipt-1", loaded.shopReceipt);
            Assert.False(loaded.soundBgmEnable);
            // This flag was never set, so it must come back with its default value of true.
            Assert.True(loaded.soundSeEnable);
            Assert.Equal(12, loaded.GetAssetBundleVersion(3));
        }

        [Fact]
        public void ASaveFileNamingAnotherTypeIsNotMaterializedAndFreshDataTakesItsPlace()
        {
            string path = Utility.GetDocumentPath() + "game.sav";
            Directory.CreateDirectory(Utility.GetDocumentPath());
#pragma warning disable SYSLIB0011
            // The stream's root object is a Probe, not a SaveData, so loading it must neither
            // build the Probe nor keep the file.
            using (var stream = File.Create(path)) new BinaryFormatter().Serialize(stream, new Probe());
#pragma warning restore SYSLIB0011
            // The flag is static, so it is cleared here; only the load below may set it.
            Probe.Restored = false;

            SaveData loaded = SaveDataManager.Data;
            Assert.False(Probe.Restored);
            Assert.Equal(SaveData.VERSION, loaded.version);
            Assert.Null(loaded.shopReceipt);
            Assert.False(File.Exists(path));
        }

        // A type a save file could name: its restore constructor tells whether it was materialized.
        [Serializable]
        public class Probe : ISerializable
        {
            public static bool Restored;
            public Probe() { }
            /// <summary>
            /// The deserialization constructor; it runs only when a formatter materializes a Probe,
            /// and that is what the flag records.
            /// </summary>
            protected Probe(SerializationInfo info, StreamingContext context) { Restored = true; }
            public void GetObjectData(SerializationInfo info, StreamingContext context) { }
        }
    }
}
