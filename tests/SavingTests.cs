/*
 * Exercises the save code in five ways. It covers the static DataManager<T> store for each manager
 * type, a SaveBase subclass kept in a text file, FieldData and FieldDataRepository turned into
 * text and back, BinarySerializer preferences, and a StoredDataBehavior that copies only its
 * marked fields. Each test changes values, saves them, then clears, deletes or corrupts them. It
 * then loads again and asserts that either the saved values or the defaults come back, so Save has
 * to come before Clear for anything to survive.
 */
using System.IO;
using System.Linq;
using DataManagement;
using Saving;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SavingTests : EngineTest
    {
        /// <summary>
        /// Has one public field and one private field reached only through Name; the text-file test
        /// expects both to come back, so private fields are saved too.
        /// </summary>
        class Progress : SaveBase
        {
            public int level;
            private string m_Name;
            public string Name { get => m_Name; set => m_Name = value; }
        }

        /// <summary>
        /// Only m_Coins carries [StoredData]; label is public but unmarked, and the last test
        /// relies on that to show unmarked fields are left out.
        /// </summary>
        class Chest : StoredDataBehavior
        {
            [StoredData] private int m_Coins;
            public string label;
            public int Coins { get => m_Coins; set => m_Coins = value; }
        }

        static string GameFile => BinarySerializer.GetFullPath($"pl_data_{typeof(GameDataManager)}.gd");

        [Fact]
        public void DataManagerSavesAndBringsBackItsDataOnTheNextStart()
        {
            DataManager<GameDataManager>.Load();
            // Right after the first Load no file exists yet, so values reach disk only through
            // Save.
            Assert.False(DataManager<GameDataManager>.Exists());
            DataManager<GameDataManager>.Data.robot_active = true;
            DataManager<GameDataManager>.Data.delay = 0.6f;
            DataManager<GameDataManager>.Data.employee_is_active[2] = true;
            DataManager<CurrencyDataManager>.Load();
            DataManager<CurrencyDataManager>.Data.GetCurrency<Currency.Gold>().Earn(120);
            DataManager<GameDataManager>.Save();
            DataManager<CurrencyDataManager>.Save();

            // Clear resets the in-memory data to defaults but leaves the files, since the Loads
            // that follow bring the saved values back; the generic and the Type overload of
            // GetCurrencyCount must agree on the gold.
            DataManager<GameDataManager>.Clear();
            DataManager<CurrencyDataManager>.Clear();
            Assert.False(DataManager<GameDataManager>.Data.robot_active);
            Assert.Equal(0, DataManager<CurrencyDataManager>.Data.GetCurrencyCount<Currency.Gold>());

            DataManager<GameDataManager>.Load();
            DataManager<CurrencyDataManager>.Load();
            Assert.True(DataManager<GameDataManager>.Exists());
            Assert.True(DataManager<GameDataManager>.Data.robot_active);
            Assert.Equal(0.6f, DataManager<GameDataManager>.Data.delay);
            Assert.Equal(new[] { false, false, true, false }, DataManager<GameDataManager>.Data.employee_is_active);
            Assert.Equal(120, DataManager<CurrencyDataManager>.Data.GetCurrencyCount(typeof(Currency.Gold)));

            // Delete removes the file and also resets the data held in memory.
            DataManager<GameDataManager>.Delete();
            Assert.False(DataManager<GameDataManager>.Exists());
            Assert.False(DataManager<GameDataManager>.Data.robot_active);
        }

        [Fact]
        public void DataManagerReplacesABrokenFileByFreshData()
        {
            DataManager<GameDataManager>.Load();
            DataManager<GameDataManager>.Data.ad_is_active = true;
            DataManager<GameDataManager>.Save();
            // Text that is not a save; the next Load falls back to defaults, where ad_is_active is
            // false and delay is 1.
            File.WriteAllText(GameFile, "not a save");

            DataManager<GameDataManager>.Load();
            Assert.False(DataManager<GameDataManager>.Data.ad_is_active);
            Assert.Equal(1f, DataManager<GameDataManager>.Data.delay);

            // The fresh data was written back: the file loads cleanly now.
            Assert.True(DataManager<GameDataManager>.Exists());
            // Changed only in memory: the Load after it reads the rewritten file, putting delay
            // back to 1 and giving the default four-entry array.
            DataManager<GameDataManager>.Data.delay = 5f;
            DataManager<GameDataManager>.Load();
            Assert.Equal(1f, DataManager<GameDataManager>.Data.delay);
            Assert.Equal(4, DataManager<GameDataManager>.Data.employee_is_active.Length);
        }

        [Fact]
        public void SaveBaseKeepsItsFieldsInATextFile()
        {
            var path = BinarySerializer.GetFullPath("mini_m3_data", "txt");
            var progress = new Progress { level = 7, Name = "Ann" };
            progress.Save();
            // The saved file is expected to hold exactly two lines for this two-field object.
            Assert.Equal(2, File.ReadAllLines(path).Length);

            progress.Clear();
            Assert.Equal(0, progress.level);
            Assert.Null(progress.Name);

            progress.Load();
            Assert.Equal(7, progress.level);
            Assert.Equal("Ann", progress.Name);

            progress.Delete();
            Assert.False(File.Exists(path));
            Assert.Equal(0, progress.level);

            // With no file, Load writes one of default values and reads it back.
            progress.level = 3;
            // Load with no file writes the current field values out and reads them back, yet level
            // 3 becomes 0, so the written values are the defaults.
            progress.Load();
            Assert.Equal(0, progress.level);
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void FieldDataAndRepositoryComeBackFromTheirTextForms()
        {
            // A FieldData printed with ToString and parsed by FromString keeps its name, type and
            // boxed value, here "count", int and 5.
            var field = FieldData.FromString(new FieldData("count", typeof(int), 5).ToString());
            Assert.Equal("count", field.FieldName);
            Assert.Equal(typeof(int), field.FieldType);
            Assert.Equal(5, field.Value);

            // The repository text carries the object type along with the fields, so Progress and
            // the values 5 and "x" come back in order.
            var text = new FieldDataRepository(new[] { field, new FieldData("name", typeof(string), "x") }, typeof(Progress)).ToString();
            var repository = FieldDataRepository.FromString(text);
            Assert.Equal(typeof(Progress), repository.ObjectType);
            Assert.Equal(new object[] { 5, "x" }, repository.Fields.Select(f => f.Value).ToArray());

            // Text that is no serialized object gives an empty repository.
            Assert.Null(FieldDataRepository.FromString("AAAA").Fields);
            // A type the game does not save is not built from the text.
            Assert.Null(FieldData.FromString(new FieldData("version", typeof(System.Version), new System.Version(1, 2)).ToString()).FieldName);

            // A save that cannot be serialized fails and leaves the saved file as it was.
            BinarySerializer.SavePreferences("prefs", field);
            // The FieldData holding a Progress object is what throws SerializationException; the
            // earlier save of the int field still loads with value 5.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => BinarySerializer.SavePreferences("prefs", new FieldData("progress", typeof(Progress), new Progress())));
            Assert.Equal(5, BinarySerializer.LoadPreferences<FieldData>("prefs").Value);
        }

        [Fact]
        public void StoredDataBehaviorCarriesOnlyItsStoredDataFields()
        {
            var chest = new GameObject("chest").AddComponent<Chest>();
            chest.Coins = 40;
            chest.label = "gold";

            // GetData reports the component's type and, per the Single assert, only the one marked
            // field, though label is set too.
            var data = chest.GetData();
            Assert.Equal(typeof(Chest), data.ObjectType);
            Assert.Equal("m_Coins", Assert.Single(data.Fields).FieldName);

            var other = new GameObject("other").AddComponent<Chest>();
            // Through text into a second Chest: Coins arrives as 40 while label, never stored,
            // stays null.
            other.SetData(FieldDataRepository.FromString(data.ToString()));
            Assert.Equal(40, other.Coins);
            Assert.Null(other.label);
        }
    }
}
